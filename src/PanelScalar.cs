/*
 * Resizes a centred panel to the root rect times ScalarValue and scales it by the inverse, so its
 * on-screen size matches the root; it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelScalar : UGUIBehaviour {
	public float ScalarValue=2;
	private RectTransform rootRectTransform;
    public static Vector2 ScreenSize;
	// Use this for initialization
	void Start () {
		rootRectTransform = rectTransform.root.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (ScalarValue != 0) {
			rectTransform.anchorMax = new Vector2(0.5f,0.5f);
			rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			// For example, ScalarValue 2 with a 1080x1920 root gives a size of 2160x3840 at scale
			// 0.5; a value of 0 skips the update.
			rectTransform.localScale = new Vector3(1/ScalarValue, 1/ScalarValue);
			rectTransform.pivot = new Vector2(0.5f, 0.5f);
			rectTransform.sizeDelta = rootRectTransform.rect.size*ScalarValue;
            ScreenSize = rectTransform.sizeDelta;
		}
	}
}
