/// <summary>
/// Rights to locked items and purchases through the store plug-in. A locked item may be used when
/// the store owns its pack or the full version.
/// </summary>
public class IapManager
{
    private static IapManager m_Instance;

    public static IapManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IapManager();
            }
            return m_Instance;
        }
    }

    private IapManager()
    {
    }

    private IapPlugin Store
    {
        get { return PluginManager.Instance.iapPlugin; }
    }

    /// <summary>
    /// True for an item its data does not mark locked, and for a locked item whose pack or the
    /// full version is owned. An id missing from the data counts as not locked.
    /// </summary>
    public bool CheckRights(ItemType type, int id)
    {
        bool isLocked = false;
        string packKey = C.IAP_ITEM_ALL_KEY;
        switch (type)
        {
            case ItemType.eFilter:
                FilterInfo filterInfo;
                if (Singleton<FilterManager>.Instance.FilterInfoDic.TryGetValue(id, out filterInfo))
                {
                    isLocked = filterInfo.IsLocked;
                }
                packKey = C.IAP_ITEM_FILTER_KEY;
                break;
            case ItemType.eDecorate:
                DecalInfo decalInfo;
                if (DecalManager.Instance.DecalInfoDic.TryGetValue(id, out decalInfo))
                {
                    isLocked = decalInfo.isLocked;
                }
                packKey = C.IAP_ITEM_DECORATION_KEY;
                break;
            case ItemType.eComic:
                StoryData storyData = Singleton<StoryManager>.Instance.Stories.Find(t => t.Id == id);
                if (storyData != null)
                {
                    isLocked = storyData.IsLocked;
                }
                packKey = C.IAP_ITEM_COMIC_KEY;
                break;
        }

        if (!isLocked)
        {
            return true;
        }
        return IsOwned(C.IAP_ITEM_ALL_KEY) || IsOwned(packKey);
    }

    public void BuyAll()
    {
        BuyItems(C.IAP_ITEM_ALL_KEY);
    }

    /// <summary>
    /// key is one of C.IAP_ITEM_*_KEY.
    /// </summary>
    public void BuyItems(string key)
    {
        string productId = C.GetIAPID(key);
        Log.d("buy " + key + ": " + productId);
        Store.Purchase(productId, OnPurchased);
    }

    public void Restore()
    {
        Store.Restore(productIds =>
        {
            Log.d("restored " + productIds.Length + " products");
            for (int i = 0; i < productIds.Length; i++)
            {
                CheckRemoveAds(productIds[i]);
            }
        });
    }

    private void OnPurchased(string productId, bool isPaid)
    {
        if (!isPaid)
        {
            Log.d("purchase not paid: " + productId);
            return;
        }
        Log.d("purchase paid: " + productId);
        CheckRemoveAds(productId);

        // The item that opened the store plays its unlock when the purchase covers it.
        LockItemScript item = LockItemScript.CurrentClickItem;
        if (item != null && CheckRights(LockItemScript.CurrentClickedItemType, LockItemScript.CurrentClickedItemId))
        {
            LockItemScript.CurrentClickItem = null;
            item.Unlock();
        }
    }

    private void CheckRemoveAds(string productId)
    {
        if (productId == C.GetIAPID(C.IAP_ITEM_ALL_KEY) || productId == C.GetIAPID(C.IAP_ITEM_NOADS_KEY))
        {
            PluginManager.Instance.IsAdRemovedByIAP = true;
        }
    }

    private bool IsOwned(string key)
    {
        return Store.IsOwned(C.GetIAPID(key));
    }
}
