/*
 * Extends a decal with an editable text box placed by the catalogue's text-field rates and a
 * transparent back face that forwards presses. Each frame it counter-rotates the text when the
 * decal is flipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextBubbleDecal : Decal
{
    private static float MinThreshold = 15f;
    private static Vector3 RightSide = new Vector3(1, 0, 0);
    private static Vector3 UpSide = new Vector3(0, 1, 0);

    public InputField InputScript;
    private static Vector3 currentRightSide;
    private static Vector3 currentUp;
    public RectTransform InputRectTransform;

    public override void Initialize()
    {
        base.Initialize();

        InputScript = Instantiate<GameObject>(Resources.Load<GameObject>("InputField")).GetComponent<InputField>();
        InputRectTransform = InputScript.GetComponent<RectTransform>();
        InputScript.transform.SetParent(transform);
        InputScript.transform.localScale = Vector3.one;
        // Rates count from the top while anchors count from the bottom, hence the 1 minus:
        // pos_rate_y 0.1 with size_rate_h 0.3 gives anchor y from 0.6 to 0.9. Zero offsets make
        // the field fill exactly that box.
        InputRectTransform.anchorMin = new Vector2(decalInfo.text_field.pos_rate_x, 1 - decalInfo.text_field.pos_rate_y - decalInfo.text_field.size_rate_h);
        InputRectTransform.anchorMax = new Vector2(decalInfo.text_field.pos_rate_x + decalInfo.text_field.size_rate_w, 1 - decalInfo.text_field.pos_rate_y);
        InputRectTransform.offsetMax = Vector2.zero;
        InputRectTransform.offsetMin = Vector2.zero;
        
        InputScript.onEndEdit.AddListener((t) =>
        {
			Log.d("SSSF:" + t);
            // Once editing ends the text stops taking raycasts; the double-click handler below
            // turns this back on.
            InputScript.textComponent.raycastTarget = false;
        });
        InputScript.text = string.Empty;
        
        var backSide = new GameObject("backSide").AddComponent<Image>();
		var handle = backSide.gameObject.AddComponent<BackSideTextBubbleDecal>();
        backSide.rectTransform.SetParent(rectTransform);

        backSide.rectTransform.localScale = Vector3.one;
        backSide.rectTransform.anchorMax = Vector2.one;
        backSide.rectTransform.anchorMin = Vector2.zero;
        backSide.rectTransform.offsetMin = Vector2.zero;
        backSide.rectTransform.offsetMax = Vector2.zero;

        // A transparent Image turned 180° about X covers the decal's reverse side and hands
        // pointer down and up to this decal's handlers.
        backSide.rectTransform.localRotation = Quaternion.Euler(180, 0, 0);
        backSide.color = new Color(1, 1, 1, 0);
        handle.OnPointDown = OnPointerDown;
        handle.OnPointUp = OnPointerUp;
        OnDoubleClickDecal = () =>
        {
            InputScript.textComponent.raycastTarget = true;
            EventSystem.current.SetSelectedGameObject(InputScript.gameObject);
            // A synthetic click on the newly selected field starts editing.
            InputScript.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(EventSystem.current));
        };
    }

    protected override void Update()
    {
        currentRightSide = transform.rotation * RightSide;
        currentUp = transform.rotation * UpSide;
        // When the decal's right axis points left or its up axis points down in world space, the
        // input turns 180° about Y or X so the text is not mirrored.
        var flip_x_180 = currentRightSide.x > 0 ? 0 : 180;
        var flip_y_180 = currentUp.y > 0 ? 0 : 180;
        InputScript.transform.localRotation = Quaternion.Euler(flip_y_180, flip_x_180, 0);
        // Text is hidden while the box is under 15 units wide or high.
        if (InputRectTransform.rect.width < MinThreshold || InputRectTransform.rect.height < MinThreshold)
        {
            InputScript.textComponent.enabled = false;
        }
        else
        {
            InputScript.textComponent.enabled = true;
        }
    }

	public override void Rotate (Vector3 axis, float angle, Space space)
	{
		base.Rotate (axis, angle, space);
	}
}
