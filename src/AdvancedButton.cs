/*
 * Wires click handlers onto the sibling Button. Each click runs an optional before-step, then the
 * main ActionInfo, optionally after a scale shake that holds the main step back until the shake
 * ends. ActionInfo bundles an action, a delay and a sound name, and its Invoke either runs
 * everything at once or defers it through CoroutineManager. AdvancedButton passes its unfreeze
 * step in as Invoke's extra action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Button))]
public class AdvancedButton : Image
{
    public const string DEFAULT_CLICK_SOUND = "";
    public const string DEFAULT_CANCEL_SOUND = "";
    private Button m_TargetButton;
    private Button TargetButton
    {
        get
        {
            // Looks the Button up on first use and caches it; RequireComponent puts one on the
            // same object.
            if(m_TargetButton == null)
            {
                m_TargetButton = GetComponent<Button>();
            }
            return m_TargetButton;
        }
    }
    public void AddOnClickActionNoDefaultSound(Action action) {
        AddOnClickAction(null, ActionInfo.GetOne(action, 0f, string.Empty, AudioManager.SoundType.SFX), BAT.ShakeScale);
    }

    public void AddOnClickAction(Action action)
    {
        AddOnClickAction(ActionInfo.GetDefault(), ActionInfo.GetOne(action, 0f, string.Empty, AudioManager.SoundType.SFX), BAT.ShakeScale);
    }

    /// <summary>
    /// Each call hands one new closure to the Button; any BAT value other than None and ShakeScale
    /// adds nothing.
    /// </summary>
    public void AddOnClickAction(ActionInfo beforeAction, ActionInfo actionInfo, BAT bat = BAT.ShakeScale)
    {
        switch (bat)
        {
            case BAT.None:
                TargetButton.AddOnClickAction(() =>
                {
                    if (beforeAction != null)
                    {
                        beforeAction.Invoke();
                    }
                    if (actionInfo != null)
                    {
                        actionInfo.Invoke();
                    }
                });
                break;
            case BAT.ShakeScale:
                TargetButton.AddOnClickAction(() =>
                {
                    if (beforeAction != null)
                    {
                        beforeAction.Invoke();
                    }
                    // play animation
                    float duration = 0.5f;
                    rectTransform.DOShakeScale(duration, 0.2f);
                    // play vo
                    if (actionInfo != null)
                    {
                        // The button is disabled while waiting. UnfreezeBtn runs with the main
                        // action after the delay, or at once when actionInfo has no action.
                        FreezeBtn();
                        // Stretches the delay to cover the 0.5 s shake: a delay of 0.2 becomes
                        // 0.5, while 1.0 stays 1.0. The change is written into the ActionInfo
                        // itself, so it persists for later clicks.
                        actionInfo.delayTime = Mathf.Max(duration, actionInfo.delayTime);
                        actionInfo.Invoke(UnfreezeBtn);
                    }
                });
                break;
        }
    }

    void FreezeBtn() {
        TargetButton.transition = Selectable.Transition.None;
        TargetButton.interactable = false;
    }
    void UnfreezeBtn() {        
        TargetButton.interactable = true;
    }

}

/// <summary>
/// An action with a delay and a sound. With no action the sound and extra action run at once;
/// otherwise sound, extra action and action run together after the delay.
/// </summary>
public class ActionInfo
{
    public Action action;
    public float delayTime;
    public string sound;
    public AudioManager.SoundType soundType;

    private void PlaySound()
    {
        // Every call is logged, but only a non-empty sound name reaches AudioManager, under the
        // stored soundType.
        Log.d("Play sound: " + sound);
        if (!string.IsNullOrEmpty(sound))
        {
            AudioManager.Instance.PlaySound(sound, soundType);
        }
    }

    public void Invoke(Action additiveAction = null)
    {
        if (action != null)
        {
            // delayTime is read here, at call time, which is why raising it just before Invoke
            // takes effect.
            CoroutineManager.Instance.DoActionWithDelay(() =>
            {
                PlaySound();
                if (additiveAction != null)
                {
                    additiveAction();
                }
                action();
            }, delayTime);
        }
        else
        {
            PlaySound();
            if (additiveAction != null)
            {
                additiveAction();
            }
        }
    }

    public static ActionInfo GetOne(Action action, float delayTime = 0, string sound = "", AudioManager.SoundType st = AudioManager.SoundType.SFX)
    {
        return new ActionInfo
        {
            action = action,
            delayTime = delayTime,
            sound = sound,
            soundType = st,
        };
    }

    public static ActionInfo GetDefault()
    {
        return GetOne(null, 0, string.Empty, AudioManager.SoundType.SFX);
    }


}
