// Stand-in for the studio's phone plug-in's store (Plugin_Ext): plain; every purchase answers unpaid and restore finds nothing, unless a test called Grant.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Plugin_Ext
{
    public class IapPlugin
    {
        readonly HashSet<string> m_Owned = new HashSet<string>();

        public void Purchase(string productId, Action<string, bool> onResult)
        {
            bool paid = IsOwned(productId);
            Debug.Log("IapPlugin: purchase " + productId + (paid ? " paid" : " not paid"));
            if (onResult != null) onResult(productId, paid);
        }

        public void Restore(Action<string[]> onRestored)
        {
            string[] owned = m_Owned.ToArray();
            Debug.Log("IapPlugin: restore found " + owned.Length);
            if (onRestored != null) onRestored(owned);
        }

        public bool IsOwned(string productId) { return productId != null && m_Owned.Contains(productId); }

        // For tests only.
        public void Grant(string productId) { m_Owned.Add(productId); }
    }
}
