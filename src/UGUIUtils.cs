using UnityEngine;
using UnityEngine.EventSystems;

public static class UGUIUtils
{
    /// <summary>
    /// The EventSystem switched off by LockScreen. EventSystem.current is null while it is
    /// disabled, so it is kept here for UnlockScreen.
    /// </summary>
    private static EventSystem m_LockedEventSystem;

    /// <summary>
    /// Switches the current EventSystem off, so taps on the UI are ignored. Locking twice needs
    /// only one unlock.
    /// </summary>
    public static void LockScreen()
    {
        if (EventSystem.current != null)
        {
            m_LockedEventSystem = EventSystem.current;
            m_LockedEventSystem.enabled = false;
        }
    }

    public static void UnlockScreen()
    {
        // A locked EventSystem destroyed with its scene compares equal to null and is skipped.
        if (m_LockedEventSystem != null)
        {
            m_LockedEventSystem.enabled = true;
        }
        m_LockedEventSystem = null;
    }

    public static void LockScreenWithAutoUnlock(float seconds)
    {
        LockScreen();
        CoroutineManager.Instance.DoActionWithDelay(UnlockScreen, seconds);
    }

    /// <summary>
    /// True when the pointer, or the first finger on a touch screen, is over a UI graphic.
    /// </summary>
    public static bool CheckMouseOnUGUI()
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        if (Input.touchCount > 0)
        {
            return EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId);
        }
        return EventSystem.current.IsPointerOverGameObject();
    }
}
