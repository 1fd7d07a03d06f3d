/*
 * Base for animated popups: Open plays an optional scale-in and remembers its animation type and
 * close callback, and Close plays the matching scale-out, fires callbacks and destroys the window
 * object. Start resizes the content to a fixed share of its parent's width.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PopWindow : PopupBaseScript
{
    public Image m_FullScreenBg;
    public RectTransform m_WindowContent;

    WindowAnimationType m_OpenAnimType;
    /// <summary>
    /// Set by Open and run after the window-specific onPostClose on every close path.
    /// </summary>
    Action m_OnPostClose;
    bool m_IsClosing;

    public virtual void Start()
    {
        KeepRatio();
    }

    public void Close(WindowAnimationType animType, Action onPreClose = null, Action onPostClose = null)
    {
        // Guards against double closing, e.g. a second click during the 0.5 s scale-out; the flag
        // is never cleared.
        if (m_IsClosing)
        {
            return;
        }
        m_IsClosing = true;
        switch (animType)
        {
            case WindowAnimationType.None:
                OnClosed();
                onPreClose?.Invoke();
                // Unity destroys the object at the end of the frame, so the callbacks below still
                // run on this script.
                GameObject.Destroy(this.gameObject);
                onPostClose?.Invoke();
                m_OnPostClose?.Invoke();
                break;
            case WindowAnimationType.ScaleFromCenter:
                // Background fade and content shrink both last 0.5 s; destruction waits for the
                // shrink to complete.
                m_FullScreenBg.DOFade(0, 0.5f); 
                OnClosed();
                m_WindowContent.DOScale(Vector2.zero, 0.5f).OnComplete(() =>
                {
                    if (onPreClose != null)
                    {
                        onPreClose();
                    }

                    GameObject.Destroy(this.gameObject);

                    if (onPostClose != null)
                    {
                        onPostClose();
                    }

                    if (m_OnPostClose != null)
                    {
                        m_OnPostClose();
                    }
                });
                break;
        }

    }

    public void Close()
    {
        // Reuses the animation Open was given, so a window closes the way it opened.
        this.Close(m_OpenAnimType, null, null);
    }

    public void Open(WindowAnimationType animType, Action onPreOpen = null, Action onPostOpen = null, Action onPostClose = null)
    {
        m_OpenAnimType = animType;
        m_OnPostClose = onPostClose;

        if (onPreOpen != null)
        {
            onPreOpen();
        }

        switch (animType)
        {
            case WindowAnimationType.None:
                OnOpened();
                onPostOpen?.Invoke();
                break;
            case WindowAnimationType.ScaleFromCenter:
                m_WindowContent.localScale = Vector3.zero;
                OnOpened();
                m_WindowContent.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                {
                    if (onPostOpen != null)
                    {
                        onPostOpen();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// 打开后回调
    /// </summary>
    protected virtual void OnOpened() {

    }

    /// <summary>
    /// 关闭后回调
    /// </summary>
    protected virtual void OnClosed() { 
    
    }

    private void KeepRatio()
    {
        var orig_size = m_WindowContent.sizeDelta;
        var parent = transform.parent.transform as RectTransform;
        // Width becomes 75% of the parent's and height keeps the original aspect: 400x300 content
        // under a 1080-wide parent becomes 810x607.5.
        var new_width = 0.75f * parent.rect.width;
        var new_height = orig_size.y / orig_size.x * new_width;
        m_WindowContent.sizeDelta = new Vector2(new_width, new_height);
    }
}
