/*
 * A sticker button bound to one DecalInfo. Tapping a locked sticker opens the decorates store, or
 * the no-network handler when offline; an unlocked sticker of type 0 toggles a frame on the owning
 * edit scene, and any other type adds a decal. The static current-frame field is shared by every
 * icon, so the selected marker moves between frame icons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class StickerIconScript : LockItemScript
{
	DecalInfo decalInfo;

	PhotoEditSceneScript m_OwnerSceneScript;
	static StickerIconScript m_CurrentFrame;

	Image m_SelectedIcon;

	protected Image SelectedIcon
	{
		get
		{
			if (m_SelectedIcon == null)
			{
				var images = GetComponentsInChildren<Image>();
				// First throws if no child Image is named selectIcon, so the prefab must have one;
				// the result is cached after the first lookup.
				m_SelectedIcon = images.First(t => t.name == "selectIcon");
			}

			return m_SelectedIcon;
		}
	}

	void Awake()
	{
		SelectedIcon.gameObject.SetActive(false);
		LockIcon.gameObject.SetActive(false);
	}

	public void SetDecalInfo(DecalInfo info)
	{
		decalInfo = info;
		GetComponent<Image>().sprite = SpriteManager.GetSprite(decalInfo.icon);
		GetComponent<Button>().onClick.AddListener(() =>
		{
			if (IsLocked)
			{
				if (!PluginManager.netAvailable)
				{
					OnNetUnavailable();
					return;
				}

				var miniStoreWin = PopWindowMgr.Instance.Open<MiniStoreWindow>(C.MINISTORE_WINDOW_NAME);
				miniStoreWin.LoadPack("decorates");
				CurrentClickedItemType = ItemType.eDecorate;
				CurrentClickedItemId = decalInfo.id;
				CurrentClickItem = this;
			}
			else
			{
				AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
				AudioManager.Instance.PlaySound(C.GetRandomVOedit(), AudioManager.SoundType.VoiceOver, false);
				// add sticker effect 
				if (decalInfo.type == 0)
				{
					// Tapping the selected frame again removes it; tapping another clears the
					// previous icon's marker first.
					if (m_CurrentFrame != null && m_CurrentFrame == this)
					{
						m_OwnerSceneScript.SetFrame(null);
						m_CurrentFrame = null;
						SelectedIcon.gameObject.SetActive(false);
						return;
					}

					if (m_CurrentFrame != null)
					{
						m_CurrentFrame.SelectedIcon.gameObject.SetActive(false);
					}

					Texture2D frameTex = TextureUtils.LoadFromStreamingPath(C.GetStickerPath(decalInfo.name));
					m_OwnerSceneScript.SetFrame(frameTex);
					m_CurrentFrame = this;
					SelectedIcon.gameObject.SetActive(true);

				}
				else
				{
					DecalManager.Instance.AddDecal(decalInfo);
				}
			}
		});
	}

	protected override void CheckIsLocked()
	{
		// Lock state stays as is until SetDecalInfo has run; afterwards it follows whether the
		// decorate id is owned.
		if (decalInfo != null)
		{
			var newLockedValue = !IapManager.instance.CheckRights(ItemType.eDecorate, decalInfo.id);
			this.IsLocked = newLockedValue;
			LockIcon.gameObject.SetActive(this.IsLocked);
		}
	}

	public void SetOwnner(PhotoEditSceneScript sceneScript)
	{
		this.m_OwnerSceneScript = sceneScript;
	}


}
