// Stand-in for Unity's AndroidJavaObject (UnityEngine): Java static fields kept per class name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, Dictionary<string, object>> s_Statics = new Dictionary<string, Dictionary<string, object>>();
		readonly Dictionary<string, object> m_Statics;

		public AndroidJavaObject(string className, params object[] args)
		{
			// args are ignored; unlike Unity, no Java object is created.
			if (!s_Statics.TryGetValue(className, out m_Statics)) s_Statics[className] = m_Statics = new Dictionary<string, object>();
		}

		public T GetStatic<T>(string fieldName) { return m_Statics.TryGetValue(fieldName, out var v) ? (T)v : default(T); }
		public void SetStatic<T>(string fieldName, T val) { m_Statics[fieldName] = val; }
	}
}
