/*
 * Store popup offering the full bundle, three single packs, ad removal and a restore action. Start
 * hides the five offer buttons at zero scale and wires every button to a network check followed by
 * an IapManager call. OnOpened then grows the offers in one after another. A repeating shake on
 * the full bundle starts in Start and runs from then on.
 */
using UnityEngine;
using DG.Tweening;

public class FullStoreWindow : StoreWindow {
    public AdvancedButton fullPack;
    public AdvancedButton comicPack;
    public AdvancedButton filtersPack;
    public AdvancedButton decorationsPack;
    public AdvancedButton noAds;
    public AdvancedButton restorePurchases;

    public override void Start()
    {
        base.Start();

        // Zero scale keeps the offers invisible until OnOpened tweens them to full size;
        // restorePurchases is not scaled, so it shows from the start.
        fullPack.rectTransform.localScale = Vector2.zero;
        comicPack.rectTransform.localScale = Vector2.zero;
        filtersPack.rectTransform.localScale = Vector2.zero;
        decorationsPack.rectTransform.localScale = Vector2.zero;
        noAds.rectTransform.localScale = Vector2.zero;

        // Every handler here checks PluginManager.netAvailable first; when it is false, the alert
        // from OnNetUnavailable opens and no purchase or restore call is made.
        fullPack.AddOnClickAction(() =>
                                {
                                    if (!PluginManager.netAvailable)
                                    {
                                        OnNetUnavailable();
                                        return;
                                    }
                                    Log.d("bug all");
                                    IapManager.instance.BuyAll();
                                });
        comicPack.AddOnClickAction(() =>
        {
            if (!PluginManager.netAvailable)
            {
                OnNetUnavailable();
                return;
            }
            IapManager.instance.BuyItems("IAPID_COMIC");
        });
        filtersPack.AddOnClickAction(() =>
        {
            if (!PluginManager.netAvailable)
            {
                OnNetUnavailable();
                return;
            }
            IapManager.instance.BuyItems("IAPID_FILTER");
        });
        decorationsPack.AddOnClickAction(() =>
        {
            if (!PluginManager.netAvailable)
            {
                OnNetUnavailable();
                return;
            }
            IapManager.instance.BuyItems("IAPID_DECORATION");
        });
        noAds.AddOnClickAction(() =>
        {
            if (!PluginManager.netAvailable)
            {
                OnNetUnavailable();
                return;
            }
            Log.d("no ads");
            IapManager.instance.BuyItems("IAPID_NOADS");
        });
        restorePurchases.AddOnClickAction(() =>
        {
            if (!PluginManager.netAvailable)
            {
                OnNetUnavailable();
                return;
            }
            Log.d("restore");
            IapManager.instance.Restore();
        });

        // Shakes the full bundle's scale with strength 0.13 for 0.5 seconds after a 2.5 second
        // delay, then pauses 2.5 seconds, and repeats the sequence up to 1000 times.
        var seq = DOTween.Sequence();
        seq.Append(fullPack.rectTransform.DOShakeScale(0.5f, 0.13f, 10, 90, true).SetDelay(2.5f))
            .AppendInterval(2.5f)
            .SetLoops(1000);

    }

    protected override void OnOpened()
    {
        AudioManager.Instance.PlaySound(C.POP_SHOP_AUDIO_OPEN);
        var seq = DOTween.Sequence();

        // Append chains the tweens so each offer starts growing when the previous one finishes:
        // five steps of 0.3 seconds take 1.5 seconds in all.
        seq.Append(fullPack.rectTransform.DOScale(Vector2.one, 0.3f)).Append(comicPack.rectTransform.DOScale(Vector2.one, 0.3f))
            .Append(filtersPack.rectTransform.DOScale(Vector2.one, 0.3f)).Append(decorationsPack.rectTransform.DOScale(Vector2.one, 0.3f))
                .Append(noAds.rectTransform.DOScale(Vector2.one, 0.3f));
    }

    protected override void OnClosed()
    {
        AudioManager.Instance.PlaySound(C.POP_SHOP_AUDIO_CLOSE);
    }

    /// <summary>
    /// Virtual, so a subclass can replace the network alert that every purchase and restore handler
    /// shows.
    /// </summary>
    protected virtual void OnNetUnavailable()
    {
        AlertWindow window = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
        window.SetText("Please check your network!");
    }
}
