// Stand-in for the studio's phone plug-in's ads, permission and dialog parts (Plugin_Ext): plain; calls are recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Plugin_Ext
{
    public class AdsPlugin
    {
        public readonly List<string> Calls = new List<string>();

        public void ShowAd(int adId) { Record("ShowAd " + adId); }

        public void SetPosition(int adId, int position) { Record("SetPosition " + adId + " " + position); }

        void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("AdsPlugin: " + call);
        }
    }

    public class PermissionPlugin
    {
        // Answers PluginManager.OnPermissionAction at once with PluginManager.permissionGranted.
        public void requestRuntimePermissions(int requestCode, long permissions) { PluginManager.Instance.AnswerPermission(); }
    }

    public class InternalSDK
    {
        public void popAlertDialog(string message) { Debug.Log("Alert dialog: " + message); }
    }
}
