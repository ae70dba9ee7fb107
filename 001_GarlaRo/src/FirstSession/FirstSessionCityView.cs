using System;
using UnityEngine;

/// <summary>
/// The city seen behind the character being created: a copy of the city view's prefab, gone when
/// the view is disposed.
/// </summary>
public class FirstSessionCityView : IDisposable
{
	private GameObject mView;

	public void Init(GameObject a_prefab)
	{
		mView = UnityEngine.Object.Instantiate(a_prefab);
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(mView);
		mView = null;
	}
}
