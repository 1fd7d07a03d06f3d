// Stand-in for the studio's phone plug-in entry point, PluginManager (Plugin_Ext): plain; ads, permissions, rating and the plug-in's events.
using System;
using UnityEngine;

namespace Plugin_Ext
{
    public enum AdType { PreLoad, VideoAd }

    public class PluginManager
    {
        public static readonly PluginManager Instance = new PluginManager();

        // Whether the phone is online; the host's `offline` clears it.
        public static bool netAvailable = true;
        // What every permission request answers; the host's `deny` clears it.
        public static bool permissionGranted = true;

        public bool IsAdRemovedByIAP;
        public Action<bool> OnPermissionAction;
        public readonly AdsPlugin adsPlugin = new AdsPlugin();
        public readonly PermissionPlugin permissiom = new PermissionPlugin();
        public readonly InternalSDK internalSDk = new InternalSDK();
        public readonly SharePlugin sharePlugin = new SharePlugin();
        public readonly IapPlugin iapPlugin = new IapPlugin();

        public event Action OnShareDidFailed;
        public event Action OnShareDidSuccessed;
        public event Action OnImageSaveFailed;
        public event Action OnImageSaveSuccessed;
        public event Action<AdType> OnAdsShowHandler;
        public event Action<AdType> OnAdsRemoveHandler;

        PluginManager() { }

        public void RequestPermission() { AnswerPermission(); }

        internal void AnswerPermission()
        {
            Debug.Log("PluginManager: permission " + (permissionGranted ? "granted" : "denied"));
            var action = OnPermissionAction;
            if (action != null) action(permissionGranted);
        }

        public void RateUs() { Application.OpenURL("market://details?id=" + Application.identifier); }

        // The reward video shows at once and ends after one second of game time.
        public bool ShowRewardAdOrShowCrossIfRewardNotReady()
        {
            Debug.Log("PluginManager: reward video shown");
            if (OnAdsShowHandler != null) OnAdsShowHandler(AdType.VideoAd);
            float left = 1f;
            Action tick = null;
            tick = () =>
            {
                left -= Time.deltaTime;
                if (left > 0) return;
                Player.FrameUpdate -= tick;
                Debug.Log("PluginManager: reward video ended");
                if (OnAdsRemoveHandler != null) OnAdsRemoveHandler(AdType.VideoAd);
            };
            Player.FrameUpdate += tick;
            return true;
        }

        internal void ImageSaved(bool ok)
        {
            var e = ok ? OnImageSaveSuccessed : OnImageSaveFailed;
            if (e != null) e();
        }

        internal void Shared(bool ok)
        {
            var e = ok ? OnShareDidSuccessed : OnShareDidFailed;
            if (e != null) e();
        }
    }
}
