using UnityEngine;

/// <summary>
/// A behaviour that a scene holds once: instance is the one of the open scene.
/// </summary>
public class SingleSceneBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<T>();
			}
			return sInstance;
		}
	}
}
