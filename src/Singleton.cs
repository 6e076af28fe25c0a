/*
 * Gives one shared component per type T. The first lookup finds one in the scene or creates a
 * persistent GameObject for it. Destroying any instance makes Instance return null for that T
 * until FixSingleton is called.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	private static object _lock = new object();

	private static bool applicationIsQuitting = false;

	public static T instance
	{
		get
		{
			return Singleton<T>.Instance;
		}
	}

	public static T Instance
	{
		get
		{
			if (applicationIsQuitting)
			{
				return null;
			}

			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));

					// When more than one exists, the first one found is returned and no new object
					// is created.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T).ToString();

						// The created holder object survives scene loads.
						DontDestroyOnLoad(singleton);
					}
				}

				return _instance;
			}
		}
	}
	public static void FixSingleton()
	{
		applicationIsQuitting = false;
	}
	public void OnDestroy()
	{
		applicationIsQuitting = true;
	}
}
