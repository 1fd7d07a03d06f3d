/*
 * Chainable Unity helpers: vector conversions, transform and RectTransform setters that each
 * return their target, button listener replacement, a screen-rect conversion and prefab
 * instantiation under a parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
		public static Vector3 toVector3(this Vector2 v, float z = 0f)
		{
				return new Vector3(v.x, v.y, z);
		}
		
		public static Vector2 toVector2(this Vector3 v)
		{
				return new Vector2(v.x, v.y);
		}

    public static Transform Reset(this Transform t)
    {
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        return t;
    }

    public static Button AddOnClickAction(this Button btn, Action action)
    {
        // Clearing first keeps repeated calls from stacking handlers; the given action replaces
        // any listener added earlier.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(new UnityEngine.Events.UnityAction(action));
        return btn;
    }

    public static Button RemoveAllAndAddOnClickAction(this Button btn, Action action)
    {
        // AddOnClickAction clears the listeners too, so both methods end with the same single
        // listener.
        btn.onClick.RemoveAllListeners();
        return btn.AddOnClickAction(action);
    }

    /// <summary>
    /// Converts the rect transform to screen space.
    /// </summary>
    public static Rect RectTransformToScreenSpace(this RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        // World position is taken as screen pixels and y is flipped to a top-left origin. Example:
        // position (500,400), size 200x100, pivot (0.5,0.5) and Screen.height 1000 give
        // (400,550,200,100) after the pivot shifts below.
        Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
        rect.x -= (transform.pivot.x * size.x);
        rect.y -= ((1.0f - transform.pivot.y) * size.y);
        return rect;
    }

    public static RectTransform SetAnchorPositionY(this RectTransform transform, float y)
    {
        Vector2 pos = transform.anchoredPosition;
        pos.y = y;
        transform.anchoredPosition = pos;

        return transform;
    }

    public static RectTransform SetBottom(this RectTransform transform, float y)
    {
        // Only the bottom edge moves; offsetMin.x and the top edge stay as they were.
        Vector2 pos = transform.offsetMin;
        pos.y = y;
        transform.offsetMin = pos;
        return transform;
    }

    public static RectTransform SetLBRT(this RectTransform transform, float left, float bottom, float right, float top)
    {
        // offsetMax is measured from the upper anchors, so right and top insets of 10 are passed
        // as -10.
        transform.offsetMin = new Vector2(left, bottom);
        transform.offsetMax = new Vector2(right, top);
        return transform;
    }

    public static Transform SetPosY(this Transform transform, float y)
    {
        Vector3 v = transform.position;
        v.y = y;
        transform.position = v;
        return transform;
    }

    /// <summary>
    /// Instantiates the prefab under parent, keeping its local values, and returns its T. A copy
    /// without a T gets one added.
    /// </summary>
    public static T Add<T>(this GameObject prefab, Transform parent) where T : Component
    {
        GameObject go = GameObject.Instantiate<GameObject>(prefab);
        go.transform.SetParent(parent, false);
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
