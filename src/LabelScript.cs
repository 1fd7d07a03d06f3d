/*
 * Slides a label between two anchored Y positions on click, swapping two character objects, and
 * sends it back after an idle period. A click freezes the idle timer and locks the screen until
 * its tween completes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class LabelScript : UGUIBehaviour
{
	public static float duration = 0.5f;
	private UnityEngine.UI.Button m_Button;

	public Button Button {
		get {
			if (m_Button == null) {
				m_Button = GetComponent<Button> ();
			}
			return m_Button;
		}
	}

	public bool ToUp;

	public GameObject groot_sleep;
	public GameObject groot_wave;
	
	public void SetOnClick (System.Action<bool> action)
	{
		// Moving to 0 starts at once and takes 0.1 s; moving to C.AdAreaHeight first waits
		// duration * 0.75, which is 0.375 s by default.
		var labelDuration = 0.1f;
		var delay = duration * .75f;
		Button.onClick.AddListener (() => {
			Freeze ();
			AudioManager.Instance.PlaySound (C.GROOT_CLICK_SOUND_NAME);
			if (ToUp) {
				rectTransform.DOAnchorPosY (0, labelDuration).OnComplete (() => {
					ToUp = !ToUp;
					Unfreeze ();
				});
				groot_sleep.SetActive(true);
				groot_wave.SetActive(false);
			} else {
                rectTransform.DOAnchorPosY(C.AdAreaHeight, labelDuration).OnComplete(() => {
					ToUp = !ToUp;
					Unfreeze ();
				}).SetDelay(delay);
				groot_sleep.SetActive(false);
				groot_wave.SetActive(true);
			}
			// ToUp flips only when the tween completes, so action receives the state from before
			// this click.
			action (ToUp);
		});
	}

	public void SetActive(bool isShow){
		// The click is invoked only when the current state differs from the one requested.
		if (isShow) {
			if (ToUp)
				Button.onClick.Invoke ();
		} else {
			if (!ToUp)
				Button.onClick.Invoke ();
		}
	}

	public void SwitchShow(){
		AudioManager.Instance.PlaySound (C.GROOT_CLICK_SOUND_NAME);
		Button.onClick.Invoke ();
	}

	public bool IsFreezing {
		get {
			return m_Freeze;
		}
	}

	private float m_StandTime;
	private bool m_Freeze;

	private void Update(){
		if (m_Freeze) {
			return;
		}
		// Any touch resets the timer, and unscaled time keeps it counting even when the time scale
		// is 0.
		if (Input.touchCount > 0) {
			m_StandTime = 0;
		}

		m_StandTime += Time.unscaledDeltaTime;

		if (m_StandTime >= C.SHOW_TIME) {
			SetActive (false);
			m_StandTime = 0;
		}
	}

	public void Freeze ()
	{
		m_StandTime = 0;
		m_Freeze = true;
		UGUIUtils.LockScreen ();
	}

	public void Unfreeze ()
	{
		m_StandTime = 0;
		m_Freeze = false;
		UGUIUtils.UnlockScreen ();
	}
}
