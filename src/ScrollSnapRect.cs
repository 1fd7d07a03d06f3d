using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages of a horizontal ScrollRect: every child of the content is one viewport wide, laid side
/// by side from the left.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollSnapRect : MonoBehaviour
{
    private ScrollRect m_TargetScroll;

    public ScrollRect TargetScroll
    {
        get
        {
            if (m_TargetScroll == null)
            {
                m_TargetScroll = GetComponent<ScrollRect>();
            }
            return m_TargetScroll;
        }
    }

    /// <summary>
    /// Lays out the pages from the viewport's current size, so it runs after the layout is set.
    /// </summary>
    public void Init()
    {
        RectTransform content = TargetScroll.content;
        Vector2 pageSize = TargetScroll.viewport.rect.size;
        Vector2 topLeft = new Vector2(0, 1);

        for (int i = 0; i < content.childCount; i++)
        {
            RectTransform page = content.GetChild(i) as RectTransform;
            page.anchorMin = topLeft;
            page.anchorMax = topLeft;
            page.pivot = topLeft;
            page.sizeDelta = pageSize;
            page.anchoredPosition = new Vector2(i * pageSize.x, 0);
        }

        content.anchorMin = topLeft;
        content.anchorMax = topLeft;
        content.pivot = topLeft;
        content.sizeDelta = new Vector2(content.childCount * pageSize.x, pageSize.y);
        content.anchoredPosition = Vector2.zero;
    }
}
