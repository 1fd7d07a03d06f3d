/*
 * Serves as a base for lockable items: Update calls CheckIsLocked every frame for subclasses to
 * override, and the statics record the last clicked item. Unlocking plays a temporary particle
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LockItemScript : UGUIBehaviour
{
	public static int CurrentClickedItemId;
	public static ItemType CurrentClickedItemType = ItemType.eNull;
	public static LockItemScript CurrentClickItem;

	private Image m_LockIcon;

	protected Image LockIcon {
		get { 
			if (m_LockIcon == null) {
				Image[] images = base.GetComponentsInChildren<Image> ();
				// First throws if no child Image is named "lockIcon"; the result is cached after
				// the first lookup.
				m_LockIcon = images.First (t => {
					return t.name == "lockIcon";
				});
			}
			return m_LockIcon;
		}
	}

	private bool m_IsLocked;

	protected bool IsLocked {
		get {
			return m_IsLocked;
		}
		set {
			m_IsLocked = value;
		}
	}

	private GameObject m_Particles;

	public virtual void Update ()
	{
		CheckIsLocked ();
	}

	protected virtual void CheckIsLocked ()
	{
		
	}

	protected virtual void OnNetUnavailable(){
		AlertWindow window = PopWindowMgr.Instance.Open <AlertWindow>(
			C.ALERT_WINDOW_NAME,
			WindowAnimationType.ScaleFromCenter);
		window.SetText ("Please check your network!");
	}

	protected void OnUnlock ()
	{
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/Particles/UnlockEffect");
		m_Particles = Instantiate (prefab);
		// Passing false keeps local values, so the effect sits at the item's origin at double
		// scale and is destroyed after 5 s.
		m_Particles.transform.SetParent (transform, false);
		m_Particles.transform.localScale = Vector3.one * 2;
		m_Particles.transform.localPosition = Vector3.zero;
		Destroy (m_Particles, 5f);
	}

	public void Unlock ()
	{
		OnUnlock ();
	}
}
