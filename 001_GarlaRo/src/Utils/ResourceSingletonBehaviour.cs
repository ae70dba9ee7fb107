using UnityEngine;

/// <summary>
/// One instance of a behaviour made from the prefab of its name in Resources, kept over scene
/// loads.
/// </summary>
public class ResourceSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			if (sInstance == null)
			{
				GameObject go = Instantiate(Resources.Load<GameObject>(typeof(T).Name));
				go.name = typeof(T).Name;
				DontDestroyOnLoad(go);
				sInstance = go.GetComponent<T>();
				if (sInstance == null)
				{
					sInstance = go.AddComponent<T>();
				}
			}
			return sInstance;
		}
	}
}
