using System;
using System.Reflection;

/// <summary>
/// Builds T lazily through its non-public parameterless constructor. T must declare a private or
/// protected one.
/// </summary>
public class Singleton<T> where T : class
{
	static object _lock = new object();

	static volatile T _instance;
	public static T Instance
	{
		get
		{
			// Double-checked locking. The field is volatile, so another thread never sees a
			// half-built instance.
			if (_instance == null)
			{
				// Lock the class to ensure there is only one object 
				// being constructed at a time.
				lock (_lock)
				{
					if (_instance == null)
					{
						// Ensure that the constructor exist before calling Invoke
						var constructor = typeof(T).GetConstructor(BindingFlags.Instance
							| BindingFlags.NonPublic, null, new Type[0], null);
						// IsAssembly marks an internal constructor, which is rejected.
						if (constructor == null || constructor.IsAssembly)
						{
							throw new Exception(string.Format("A private or protected constructor is missing for '{0}'.",
								typeof(T).Name));
						}
						_instance = (T)constructor.Invoke(null);
					}
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Destroys the instance.
	/// </summary>
	public void DestroyInstance()
	{
		// Drops the reference only and does not call Clear. The next Instance access builds a new
		// object.
		_instance = null;
	}

	/// <summary>
	/// Clear variable of singleton memory <see cref="Singleton{T}"/> instance.
	/// </summary>
	public virtual void Clear()
	{
		// Types that get cleared must override this.
		throw new NotImplementedException("Clear methods is not implemented");
	}
}
