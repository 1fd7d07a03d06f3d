// Stand-in for TextMesh Pro's TMP_Text (TMPro): a UI graphic that keeps its text; nothing is rendered.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }

        protected internal override string Describe() { return m_text; }
    }
}
