using UnityEngine;

/// <summary>
/// One instance of a behaviour, on its own GameObject that survives scene loads; found in the
/// scene or created on first use.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<T>();
				if (sInstance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					sInstance = go.AddComponent<T>();
				}
			}
			return sInstance;
		}
	}
}
