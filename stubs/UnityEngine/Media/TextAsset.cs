// Stand-in for Unity's TextAsset (UnityEngine): text and bytes of a resource file.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text { get { return m_Text; } }

        public byte[] bytes
        {
            get { return m_Bytes ?? Encoding.UTF8.GetBytes(m_Text); }
            internal set { m_Bytes = value; }
        }
    }
}
