// Stand-in for the studio's phone plug-in's cross-promotion button, Android helper and analytics (Plugin_Ext): plain; analytics calls are recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Plugin_Ext
{
    public class MoreGameButton : MonoBehaviour
    {
    }

    public static class AndroidHelper
    {
        // platformCode 32 is the Google Play store.
        public static AndroidJavaObject getIapManagerAndroidObject()
        {
            var iapManager = new AndroidJavaObject("Plugin_Ext.IapManager");
            iapManager.SetStatic("platformCode", 32);
            return iapManager;
        }
    }

    public class ModuleManager
    {
        public static readonly ModuleManager Instance = new ModuleManager();

        public readonly List<string> Entered = new List<string>();

        ModuleManager() { }

        public void EnterModule(string name, bool flag)
        {
            Entered.Add(name);
            Debug.Log("ModuleManager: enter " + name + " " + flag);
        }
    }
}
