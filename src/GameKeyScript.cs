using UnityEngine;
using System;

public class GameKeyScript : MonoBehaviour {

	private static Action OnAndroidBackHandler;

	// Use this for initialization
	void Start () {
        // Keeps the back-key handler alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
	
	// Update is called once per frame
	public virtual void Update () {
        
        // Escape reports the Android back key. The macOS editor is included so the dialog can be
        // tried without a device.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Hides the MoreGameButton while the quit dialog is open and shows it again when
                // the dialog closes.
                OkCancelWindow window = PopWindowMgr.Instance.Open<OkCancelWindow>(C.OK_CANCEL_WINDOW_NAME, WindowAnimationType.ScaleFromCenter, () => { if (hideOne) hideOne.gameObject.SetActive(false); }, null, () => { if (hideOne) hideOne.gameObject.SetActive(true); }, true);
                window.SetText("Are you sure you want to quit this game?");
                window.SetAction(() =>
                {
                    // Confirming quits; cancelling only restores the hidden button.
                    Application.Quit();
                }, () => { if (hideOne) hideOne.gameObject.SetActive(true); });
            }
        }
    }

    private MoreGameButton m_HideOne;

    /// <summary>
    /// Kept once found, so the hidden (inactive) button can be shown again; looked up again when null,
    /// as after a scene load, and may still be null, hence the checks before each use.
    /// </summary>
    public MoreGameButton hideOne { get { if (m_HideOne == null) m_HideOne = FindObjectOfType<MoreGameButton>(); return m_HideOne; } }
}
