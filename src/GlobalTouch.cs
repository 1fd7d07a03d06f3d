/*
 * Turns raw touches into move, zoom and rotate callbacks each frame, as a UI Image that also times
 * pointer presses. Update picks a TouchAction from the touch count, unless the SingleRotateAndZoom
 * mode set from outside is active. One finger then feeds OnMove with pointer deltas, and two
 * points feed OnZoom and OnRotate through DoublePositionToRotateAndZoom. Pointer down and up
 * bracket a timer for OnSingleTouchUp.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GlobalTouch : Image, IPointerClickHandler, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private const float pinchTurnRatio = Mathf.PI / 2;
    //turn angle threshold, in degrees, for the beginning of a rotation gesture
    private const float minTurnAngle = 0;
    private const float pinchRatio = 1 / 100f;
    //distance threshold for the beginning of a pinch gesture
    private const float minPinchDistance = 0;

    public static float touchTimeThreshold = 0.5f;

	private static TouchAction CurrentTouchAction;
	public static Func<bool> OnRaycastResult;
	public static Action<float> OnZoom;
	public static Action<float> OnRotate;
    public static Action<Vector2> OnMove;
    public static Action OnSingleTouchUp;

    private static bool isEnable = true;

    public static GlobalTouch Instance;

	public static void SetCurrentState(TouchAction newAction) {
        if (CurrentTouchAction != newAction) {
            Log.d(CurrentTouchAction + " ==> " + newAction);
            CurrentTouchAction = newAction;
        }
	}

    protected override void Start()
    {
		base.Start();
        GlobalTouch.Instance = this;
    }

	public static void SetEnable(bool enable) {
		isEnable = enable;
		if (isEnable) {
			Input.multiTouchEnabled = true;
		}
	}

	public static Vector2 lastCenterPos = new Vector2(0, 0);
	static Vector3 lastPos = Vector3.zero;
    float duration = 0;
    private static float m_Bottom;
    void Update() {
        // Skips the frame while disabled or when the pointer height, as a fraction of the screen,
        // is below the SetArea value: with bottom 0.2 on a 1000-pixel screen, y 150 gives 0.15 and
        // is ignored. Skipped frames do not advance the press timer.
        if (!isEnable || Input.mousePosition.y/Screen.height < m_Bottom)
        {
            return;
        }
        duration += Time.deltaTime;
        Log.d("Touch count:" + Input.touchCount);
		// SingleRotateAndZoom is entered only through SetCurrentState and is left only in its own
		// case, when the touch count is not one.
		if(CurrentTouchAction != TouchAction.SingleRotateAndZoom){
			if (Input.touchCount == 2) {
				SetCurrentState(TouchAction.DoubleRotateAndZoom);
			}
			else if (Input.touchCount == 1 && CurrentTouchAction != TouchAction.SingleMove) {
				SetCurrentState(TouchAction.SingleMove);
				// Seeding lastPos on entry makes the first move delta zero instead of a jump from
				// an old position.
				lastPos = Input.mousePosition;
			}
			else if (Input.touchCount == 1) {
				SetCurrentState(TouchAction.SingleMove);
			}
			else {
				SetCurrentState(TouchAction.None);
			}
		}
        Debug.Log(CurrentTouchAction);
		switch (CurrentTouchAction) {
			case TouchAction.None:

				break;
			case TouchAction.SingleMove:
                // A zero lastPos, set on pointer up, means there is no previous position, so the
                // delta is zero.
                Vector2 delta = (lastPos == Vector3.zero) ? Vector3.zero : Input.mousePosition - lastPos;
                if (OnMove != null)
                {
                    OnMove(delta);
                }
                lastPos = Input.mousePosition;
				break;
			case TouchAction.SingleRotateAndZoom:
				if (Input.touchCount == 1) {
					var t = Input.touches [0];
					// The ControlPanel position, shifted by half the screen, acts as the first
					// point and the finger as the second. The pivot's own movement since the last
					// frame stands in for the first point's delta.
					var center = (Vector2)(ControlPanel.Instance.transform.localPosition + new Vector3(Screen.width*0.5f, Screen.height*0.5f));
					var deltaCenter = center - lastCenterPos;
					if (t.phase == TouchPhase.Moved) {
						DoublePositionToRotateAndZoom (center, t.position, deltaCenter, t.deltaPosition);
					}
					Debug.Log(center + "   " + deltaCenter);
					lastCenterPos = center;
				}
				else {
					SetCurrentState (TouchAction.None);
				}
				break;
			case TouchAction.DoubleMove:

				break;
			case TouchAction.DoubleRotateAndZoom:
				var touch1 = Input.touches [0];
				var touch2 = Input.touches [1];
				if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
					DoublePositionToRotateAndZoom (touch1.position, touch2.position, touch1.deltaPosition, touch2.deltaPosition);
				}
				break;
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
        Log.d("click panel down");
        duration = 0;
    }

    public static void SetArea(float bottom)
    {
        m_Bottom = bottom;
    }

    public void OnPointerUp (PointerEventData eventData)
	{
        Log.d("click panel up");
        // Fires only for a press no longer than touchTimeThreshold seconds since OnPointerDown
        // reset the timer.
        if (OnSingleTouchUp != null && duration <= touchTimeThreshold)
        {
            OnSingleTouchUp();
        }
		lastPos = Vector3.zero;
	}

    public void OnPointerClick(PointerEventData eventData) {
    }

	public void OnDrag (PointerEventData eventData)
	{
	}

	/// <summary>
	/// Gives the direction from pos1 to pos2 as 0–360 degrees counterclockwise from +x.
	/// Vector2.Angle gives 0–180, and the cross product's z equals -dir.y, so (0,-1) maps from 90
	/// to 270.
	/// </summary>
	private static float Angle(Vector2 pos1, Vector2 pos2) {
		var dir = pos2 - pos1;
		var right = new Vector2 (1, 0);
		var angle = Vector2.Angle (dir, right);
		if (Vector3.Cross (dir, right).z > 0) {
			angle = 360 - angle;
		}
		return angle;
	}

	public static float turnAngleDelta;
	public static float turnAngle;
	private static void DoublePositionToRotateAndZoom(Vector2 pos1, Vector2 pos2, Vector2 deltaPos1, Vector2 deltaPos2) {
		pinchDistance = Vector2.Distance(pos1, pos2);
		// The previous positions are recovered by subtracting each delta: fingers now 300 apart
		// that were 280 apart give 20, scaled by 1/100 to a zoom of 0.2.
		var deltaDis = Vector2.Distance (pos1-deltaPos1, pos2-deltaPos2);
		pinchDistanceDelta = pinchDistance - deltaDis;
		if (Mathf.Abs (pinchDistanceDelta) > 0) {
			pinchDistanceDelta *= pinchRatio;
			OnZoom(pinchDistanceDelta);
		} else {
			pinchDistance = pinchDistanceDelta = 0;
		}

		turnAngle = Angle(pos1, pos2);
		var deltaAngle = Angle(pos1-deltaPos1, pos2-deltaPos2);
		// DeltaAngle takes the shortest signed difference, so going from 359 to 1 degree counts as
		// +2, not -358; the result is then scaled by π/2.
		turnAngleDelta = Mathf.DeltaAngle(deltaAngle, turnAngle);

        if (Mathf.Abs(turnAngleDelta) > 0) {
            turnAngleDelta *= pinchTurnRatio;
            OnRotate(turnAngleDelta);
        } else {
            turnAngle = turnAngleDelta = 0;
        }
    }

	public static float pinchDistanceDelta;
	public static float pinchDistance;
}
