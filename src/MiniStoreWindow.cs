/*
 * Small store popup that promotes the full bundle beside one pack chosen by LoadPack, with links
 * to the full store and a free reward option. LoadPack sets givenPack's icon and m_IapPackKey,
 * which the givenPack handler later passes to IapManager, so it must run before that button is
 * pressed. Purchase and reward handlers check the network first and close the window only after
 * making their call. OnOpened grows the chosen pack and the store button into view.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniStoreWindow : StoreWindow
{
    public AdvancedButton fullPack;
    public AdvancedButton givenPack;
    public AdvancedButton StoreBtn;
    public AdvancedButton GetItFreeBtn;
    /// <summary>
    /// Product id bought by givenPack; LoadPack overwrites it, otherwise the value set on the
    /// component stays.
    /// </summary>
    public string m_IapPackKey;
    public Image VideoIcon;

    private static readonly Dictionary<string, int> m_IapPack2Index = new Dictionary<string, int>
                                                    {
                                                        {C.IAP_ITEM_ALL_KEY, 0},
                                                        {C.IAP_ITEM_FILTER_KEY, 1},
                                                        {C.IAP_ITEM_COMIC_KEY, 2},
                                                        {C.IAP_ITEM_DECORATION_KEY, 3},
                                                        {C.IAP_ITEM_NOADS_KEY, 4},
                                                    };

    public override void Start()
    {
        base.Start();

        // Only givenPack and StoreBtn start hidden and are scaled up by OnOpened, while fullPack
        // is visible at once.
        fullPack.rectTransform.localScale = Vector2.one;
        givenPack.rectTransform.localScale = Vector2.zero;
        StoreBtn.rectTransform.localScale = Vector2.zero;
        // The Button on the window's own object closes it with a click sound.
        GetComponent<Button>().onClick.AddListener(() =>
                                                       {
                                                           AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
                                                           Close();
                                                       });

        fullPack.AddOnClickAction(() =>
                                {
                                    AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);

                                    if (!PluginManager.netAvailable)
                                    {
                                        OnNetUnavailable();
                                        return;
                                    }
                                    Log.d("bug all");
                                    IapManager.instance.BuyAll();
                                    // Closing happens only after the purchase call; with no
                                    // network the window stays open under the alert.
                                    Close();
                                });
        givenPack.AddOnClickAction(() =>
                                    {
                                        AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);

                                        if (!PluginManager.netAvailable)
                                        {
                                            OnNetUnavailable();
                                            return;
                                        }
                                        IapManager.instance.BuyItems(m_IapPackKey);
                                        Close();
                                    });
        StoreBtn.AddOnClickAction(() =>
        {
            // Opens the full store before closing this popup; unlike the other buttons, it plays
            // no sound and skips the network check.
            PopWindowMgr.Instance.Open<FullStoreWindow>(C.STORE_WINDOW_NAME, WindowAnimationType.ScaleFromCenter, null, null, null, true);
            Close();
        });
        GetItFreeBtn.AddOnClickAction(() =>
                                        {
                                            AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);

                                            if (!PluginManager.netAvailable)
                                            {
                                                OnNetUnavailable();
                                                return;
                                            }

                                            PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady();
                                            Close();
                                        });

        // Starts the endless icon wobble; each finished turn schedules the next.
        Rotate(50);
    }

    private void Rotate(float angle)
    {
        // Turns the icon to an absolute z angle in 0.3 seconds. On completion it picks a new angle
        // with the int overload of Random.Range, 0 through 59, so the tween chain never ends on
        // its own.
        VideoIcon.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, angle), 0.3f, RotateMode.Fast).OnComplete(() =>
                                                       {
                                                           Rotate(UnityEngine.Random.Range(0, 60));
                                                       });
    }

    public void LoadPack(string packName)
    {
        // Only three names are recognised; any other, including null, falls to default and leaves
        // the previous sprite and key unchanged.
        switch (packName)
        {
            case "filters":
            {
                givenPack.sprite = SpriteManager.GetSprite(C.STORE_FILTERS_PACK_ICON);
                m_IapPackKey = "IAPID_FILTER";
                break;
            }
            case "comics":
            {
                givenPack.sprite = SpriteManager.GetSprite(C.STORE_COMICS_PACK_ICON);
                m_IapPackKey = "IAPID_COMIC";
                break;
            }
            case "decorates":
            {
                givenPack.sprite = SpriteManager.GetSprite(C.STORE_DECORATES_PACK_ICON);
                m_IapPackKey = "IAPID_DECORATION";
                break;
            }
            default:
            {
                break;
            }
        }
    }

    protected override void OnOpened()
    {
        AudioManager.Instance.PlaySound(C.POP_SHOP_AUDIO_OPEN);
        var seq = DOTween.Sequence();

        // givenPack grows over 0.3 seconds, then StoreBtn over the next 0.3.
        seq.Append(givenPack.rectTransform.DOScale(Vector2.one, 0.3f)).Append(StoreBtn.rectTransform.DOScale(Vector2.one, 0.3f));
    }

    protected override void OnClosed()
    {
        AudioManager.Instance.PlaySound(C.POP_SHOP_AUDIO_CLOSE);
    }

    /// <summary>
    /// Same alert as the full store's, shown when a purchase or reward button finds no network.
    /// </summary>
    protected virtual void OnNetUnavailable()
    {
        AlertWindow window = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
        window.SetText("Please check your network!");
    }
}
