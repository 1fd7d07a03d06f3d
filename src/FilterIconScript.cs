/*
 * A button icon for one filter. It stays invisible until SetFilterInfo gives it a sprite. A click
 * on a locked icon opens the filters store pack if the network is available and records this item
 * as the one clicked. A click on an unlocked icon asks FilterManager to switch to its filter.
 * FilterManager calls OnSelected to show or hide the highlight, and CheckIsLocked recomputes the
 * lock from IAP rights.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class FilterIconScript : LockItemScript
{
    private FilterInfo filterInfo;
    public Image selectIcon;

    private Image m_ThisImage;

    private Image ThisImage
    {
        get
        {
            if (m_ThisImage == null)
            {
                m_ThisImage = GetComponent<Image>();
            }
            return m_ThisImage;
        }
    }

    void Awake()
    {
        // Icons that never get a FilterInfo stay transparent.
        ThisImage.color = Color.clear;
    }

    private void Start()
    {
        var images = GetComponentsInChildren<Image>();
        // The highlight is found by the child name "selectIcon"; First throws if there is none.
        selectIcon = images.First(t => t.name == "selectIcon");

        selectIcon.gameObject.SetActive(false);

        LockIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each call adds another click listener to the Button.
    /// </summary>
    public void SetFilterInfo(FilterInfo info)
    {
        filterInfo = info;
        ThisImage.color = Color.white;
        ThisImage.sprite = SpriteManager.GetSprite(filterInfo.FilterIcon);
        var button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            if (IsLocked)
            {
                if (!PluginManager.netAvailable)
                {
                    OnNetUnavailable();
                    return;
                }
                var win =
                    PopWindowMgr.Instance.Open<MiniStoreWindow>(C.MINISTORE_WINDOW_NAME);
                win.LoadPack("filters");
                
                // Stores the filter type, its id and this icon in the inherited fields used by the
                // store flow.
                CurrentClickedItemType = ItemType.eFilter;
                CurrentClickedItemId = filterInfo.FilterId;
                CurrentClickItem = this;
            }
            else
            {
                AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
                FilterManager.Instance.SwitchFilterSet(filterInfo, this);
            }
        });
    }

    public void OnSelected(bool isSelected)
    {
        selectIcon.gameObject.SetActive(isSelected);
    }

    /// <summary>
    /// An icon is locked when IAP grants no rights for its filter id. Before SetFilterInfo has run,
    /// nothing changes.
    /// </summary>
    protected override void CheckIsLocked()
    {
        if (filterInfo != null)
        {
            var newState = !IapManager.instance.CheckRights(ItemType.eFilter, filterInfo.FilterId);
            
            IsLocked = newState;
            LockIcon.gameObject.SetActive(IsLocked);
        }
    }
}
