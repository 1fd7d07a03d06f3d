using UnityEngine;

/// <summary>
/// Base for scripts on UI objects. The RectTransform is looked up once and cached.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UGUIBehaviour : MonoBehaviour
{
    private RectTransform m_RectTransform;

    public RectTransform rectTransform
    {
        get
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
            return m_RectTransform;
        }
    }
}
