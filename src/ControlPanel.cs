using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the one selected decal. The panel moves onto it and shows the selection frame around it,
/// and the GlobalTouch gestures move, scale and turn it.
/// </summary>
public class ControlPanel : MonoBehaviour
{
    public static ControlPanel Instance;

    private const float MinScale = 0.1f;

    private static bool m_IsEnable = true;

    private Decal m_Selected;
    private GameObject m_Frame;

    /// <summary>
    /// While disabled, presses on decals select nothing. SelectOne(null) still clears.
    /// </summary>
    public static void SetEnable(bool enable)
    {
        m_IsEnable = enable;
    }

    public bool IsSelectOne
    {
        get { return m_Selected != null; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GlobalTouch.OnMove = delta =>
        {
            // The canvas is in screen space, so a world move equals the finger's move in pixels.
            if (IsSelectOne)
            {
                m_Selected.transform.position += (Vector3)delta;
            }
        };
        GlobalTouch.OnZoom = delta =>
        {
            if (IsSelectOne)
            {
                float scale = Mathf.Max(MinScale, m_Selected.transform.localScale.x + delta);
                m_Selected.transform.localScale = new Vector3(scale, scale, 1);
            }
        };
        GlobalTouch.OnRotate = angle =>
        {
            if (IsSelectOne)
            {
                m_Selected.Rotate(Vector3.forward, angle, Space.Self);
            }
        };
        GlobalTouch.OnSingleTouchUp = () =>
        {
            SelectOne(null);
        };
    }

    /// <summary>
    /// Null drops the selection and hides the frame.
    /// </summary>
    public void SelectOne(Decal decal)
    {
        if (decal != null && !m_IsEnable)
        {
            return;
        }
        m_Selected = decal;
        if (IsSelectOne && m_Frame == null)
        {
            m_Frame = CurrentSelection.Create(gameObject, string.Empty);
            // The frame only shows the selection; presses go through it to the decal.
            foreach (var graphic in m_Frame.GetComponentsInChildren<Graphic>())
            {
                graphic.raycastTarget = false;
            }
        }
        if (m_Frame != null)
        {
            m_Frame.SetActive(IsSelectOne);
        }
        FollowSelected();
    }

    void LateUpdate()
    {
        if (m_Frame != null && m_Frame.activeSelf && !IsSelectOne)
        {
            // The selected decal was destroyed.
            SelectOne(null);
        }
        FollowSelected();
    }

    private void FollowSelected()
    {
        if (!IsSelectOne)
        {
            return;
        }
        transform.position = m_Selected.transform.position;
        transform.rotation = m_Selected.transform.rotation;
        Vector3 selectedScale = m_Selected.transform.lossyScale;
        Vector3 panelScale = transform.lossyScale;
        Vector2 size = m_Selected.rectTransform.rect.size;
        RectTransform frame = m_Frame.transform as RectTransform;
        frame.localPosition = Vector3.zero;
        frame.localRotation = Quaternion.identity;
        frame.sizeDelta = new Vector2(size.x * selectedScale.x / panelScale.x, size.y * selectedScale.y / panelScale.y);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
