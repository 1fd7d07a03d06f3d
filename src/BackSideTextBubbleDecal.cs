/*
 * Forwards pointer press and release on this object to callbacks that other code assigns to the
 * two public fields. A callback that is left null makes that event do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 吹き出しの親オブジェクトにアタッチする
/// </summary>
public class BackSideTextBubbleDecal : MonoBehaviour, IPointerUpHandler ,IPointerDownHandler
{
    /// <summary>
    /// 押されたイベント
    /// </summary>
    public Action<PointerEventData> OnPointDown = null;
    /// <summary>
    /// 離したイベント
    /// </summary>
    public Action<PointerEventData> OnPointUp = null;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointDown != null)
        {
            //関数が登録されていれば呼び出し
            OnPointDown.Invoke(eventData);
        }
    }

    /// <summary>
    /// Unity delivers the release only to objects that also handle the press, so removing
    /// IPointerDownHandler would stop this call.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if(OnPointUp != null)
        {
            //関数が登録されていれば呼び出し
            OnPointUp.Invoke(eventData);
        }
    }
}
