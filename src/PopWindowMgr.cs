/*
 * Tracks open popups by name under the first Canvas found: Open loads the named prefab, parents
 * and opens it, or returns the window already open under that name; Close and CloseAll go through
 * PopWindow.Close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopWindowMgr : Singleton<PopWindowMgr>
{
    private bool m_IsInited = false;
    private RectTransform m_Parent = null;

    private List<PopWindow> m_OpenedWindow = new List<PopWindow>();

    private PopWindowMgr()
    {
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <typeparam name="T">弹窗对象</typeparam>
    /// <param name="winName">弹窗名</param>
    /// <param name="animType">弹窗动态类型</param>
    /// <param name="onPreOpen">开始打开之前回调</param>
    /// <param name="onPostOpen">打开完成后回调</param>
    /// <param name="onPostClose">关闭回调</param>
    /// <param name="closeOthers">是否关闭其他所有弹窗</param>
    /// <returns></returns>
    public T Open<T>(string winName, WindowAnimationType animType = WindowAnimationType.None, System.Action onPreOpen = null, Action onPostOpen = null, Action onPostClose = null, bool closeOthers = false) where T : PopWindow
    {
        if(m_Parent == null) m_Parent = Transform.FindObjectOfType<Canvas>().transform as RectTransform;

        // Destroyed windows compare equal to null in Unity, so this drops entries closed since the
        // last call.
        m_OpenedWindow.RemoveAll((t) => { return t == null; });
        // Matches on the GameObject name, which is set to winName below, so each name has at most
        // one tracked window.
        var window = m_OpenedWindow.Find((t) => { return t.name == winName; });
        if (window != null)
        {
            // An already open window is returned as is: animType and the callbacks are ignored,
            // and the cast gives null if T doesn't match.
            return window as T;
        }

        var prefab = Resources.Load<GameObject>(C.GetWindowPrefab(winName));
        if (prefab == null) Log.d(string.Format("ERROR: the window named:{0} can not load prefab", winName));

        var go = GameObject.Instantiate<GameObject>(prefab);
        go.name = winName;
        T newWindow = go.GetComponent<T>();
        if(newWindow == null)Log.d(string.Format("ERROR: the window typed:{0} can not get script", typeof(T).Name));
        newWindow.rectTransform.SetParent(m_Parent);

        newWindow.rectTransform.localScale = Vector3.one;
        newWindow.rectTransform.localPosition = Vector3.zero;
        newWindow.rectTransform.SetAsLastSibling();

        newWindow.Open(animType, onPreOpen, onPostOpen, onPostClose);

        if (closeOthers)
        {
            // Runs before the new window is added to the list, so it closes only the others.
            CloseAll();
        }

        m_OpenedWindow.Add(newWindow);
        return newWindow;
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    /// <param name="winName">弹窗名</param>
    /// <param name="animType">弹窗动态类型</param>
    public void Close(string winName, WindowAnimationType animType = WindowAnimationType.None)
    {
        var window = m_OpenedWindow.Find((t) => {return t != null && t.name == winName; });
        
        if(window == null)
        {
            return;
        }

        // None here means the window's own Close, which replays its opening animation rather than
        // skipping it.
        if(animType == WindowAnimationType.None){
            window.Close();
        }
        else{
            window.Close(animType);
        }
    }

    /// <summary>
    /// 关闭所有弹窗
    /// </summary>
    public void CloseAll()
    {
        // Closed windows stay listed until the next Open prunes them; PopWindow's closing flag
        // makes repeat calls return early.
        for (int i = 0; i < m_OpenedWindow.Count; i++)
        {
            var w = m_OpenedWindow[i];
            w.Close();
        }
    }
}
