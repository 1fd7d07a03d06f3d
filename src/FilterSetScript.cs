/*
 * One page of filter icons in a grid. Each frame it matches its size to the target rect and
 * recomputes square cells so FilterCount of them fit across.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterSetScript : UGUIBehaviour
{
    private GridLayoutGroup m_GridGroup;

    private GridLayoutGroup gridGroup
    {
        get
        {
            if (m_GridGroup == null)
            {
                m_GridGroup = GetComponent<GridLayoutGroup>();
            }
            return m_GridGroup;
        }
    }

    public Vector2 space
    {
        get { return gridGroup.spacing; }
    }

    public FilterIconScript[] Items;
    public static int FilterCount = 5;

    private RectTransform m_TargetSize;

    /// <summary>
    /// A 1000-wide rect with FilterCount 5 gives 200 per cell; minus a spacing of 10, the cells
    /// become 190×190.
    /// </summary>
    public Vector2 ReLayout()
    {
        var width = rectTransform.sizeDelta.x;
        var cellWidth = width / FilterCount;
        var size = cellWidth - space.x;
        var cellSize = new Vector2(size, size);
        gridGroup.cellSize = cellSize;
        return cellSize;
    }

    public void SetTarget(RectTransform target)
    {
        m_TargetSize = target;
    }

    private void Update()
    {
        // SetTarget must have been called first; otherwise m_TargetSize is null here.
        rectTransform.sizeDelta = m_TargetSize.rect.size;
        ReLayout();
    }
}
