// Stand-in for uGUI's GridLayoutGroup and ScrollRect (UnityEngine.UI): the grid places its active children in cells each frame; the scroll view keeps its viewport and content, and a drag moves the content along its enabled axes.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing = new Vector2(0, 0);
        [SerializeField] Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = System.Math.Max(1, value); } }

        // Upper-left start, left to right, then top to bottom, as uGUI's defaults.
        void LateUpdate()
        {
            var rt = transform as RectTransform;
            if (rt == null)
                return;
            int count = 0;
            for (int i = 0; i < rt.childCount; i++)
                if (rt.GetChild(i).gameObject.activeSelf)
                    count++;
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount)
                columns = m_ConstraintCount;
            else if (m_Constraint == Constraint.FixedRowCount)
                columns = (count + m_ConstraintCount - 1) / m_ConstraintCount;
            else
                columns = (int)System.Math.Floor((rt.rect.width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x));
            columns = System.Math.Max(columns, 1);
            // Padding, childAlignment and LayoutElement.ignoreLayout are not applied here, unlike
            // uGUI's GridLayoutGroup.
            int n = 0;
            for (int i = 0; i < rt.childCount; i++)
            {
                var child = rt.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                    continue;
                float x = (n % columns) * (m_CellSize.x + m_Spacing.x);
                float y = (n / columns) * (m_CellSize.y + m_Spacing.y);
                n++;
                child.anchorMin = new Vector2(0, 1);
                child.anchorMax = new Vector2(0, 1);
                child.sizeDelta = m_CellSize;
                child.anchoredPosition = new Vector2(x + m_CellSize.x * child.pivot.x, -y - m_CellSize.y * (1 - child.pivot.y));
            }
        }
    }

    public class ScrollRect : UIBehaviour, IDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        // The drag is in screen pixels; the content moves by it in its parent's units.
        public void OnDrag(PointerEventData eventData)
        {
            // The content moves without limit: no clamping to the viewport, elasticity or inertia
            // as in uGUI's ScrollRect. Any pointer button drags it, while uGUI drags only with the
            // left button.
            if (m_Content == null)
                return;
            Vector3 scale = m_Content.parent != null ? m_Content.parent.lossyScale : Vector3.one;
            Vector2 pos = m_Content.anchoredPosition;
            if (m_Horizontal) pos.x += eventData.delta.x / scale.x;
            if (m_Vertical) pos.y += eventData.delta.y / scale.y;
            m_Content.anchoredPosition = pos;
        }
    }
}
