using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A sticker on the edited picture. A press selects it in the ControlPanel; a second press within
/// 0.3 seconds raises OnDoubleClickDecal.
/// </summary>
public class Decal : RawImage, IPointerDownHandler, IPointerUpHandler
{
    private const float DoubleClickTime = 0.3f;

    public DecalInfo decalInfo;
    public Action OnDoubleClickDecal;

    private float m_LastDownTime = float.MinValue;

    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    public virtual void Initialize()
    {
    }

    protected virtual void Update()
    {
    }

    public void SetTexture(Texture2D tex)
    {
        texture = tex;
    }

    public void SetSize(float width, float height)
    {
        rectTransform.sizeDelta = new Vector2(width, height);
    }

    public virtual void Rotate(Vector3 axis, float angle, Space space)
    {
        transform.Rotate(axis, angle, space);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The time is cleared after a double click, so a third quick press starts over.
        if (Time.unscaledTime - m_LastDownTime <= DoubleClickTime)
        {
            m_LastDownTime = float.MinValue;
            if (OnDoubleClickDecal != null)
            {
                OnDoubleClickDecal();
            }
        }
        else
        {
            m_LastDownTime = Time.unscaledTime;
        }

        if (ControlPanel.Instance != null)
        {
            ControlPanel.Instance.SelectOne(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
