using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a player's photo: loads it from its address in PhotoLoaderManager's turn, or shows the
/// default photo when there is no address or the load fails.
/// </summary>
public class PhotoLoader : MonoBehaviour
{
	public UITexture photo;
	public Texture2D[] defaultPhotos;

	private string mUrl;
	private int mDefaultIndex;
	private Action mOnLoaded;
	private PhotoLoaderCommand mCommand;

	public void LoadPhoto(string a_url, int a_defaultIndex, Action a_onLoaded)
	{
		mUrl = a_url;
		mDefaultIndex = a_defaultIndex;
		mOnLoaded = a_onLoaded;
		if (string.IsNullOrEmpty(a_url))
		{
			ShowDefaultPhoto();
			SaveCalls.Call(a_onLoaded);
			return;
		}
		mCommand = new PhotoLoaderCommand(this);
		Singleton<PhotoLoaderManager>.instance.LoadPhoto(mCommand);
	}

	public void ShowDefaultPhoto()
	{
		photo.mainTexture = mDefaultIndex < defaultPhotos.Length ? defaultPhotos[mDefaultIndex] : null;
	}

	public void StartLoadPhoto(Action a_onFinish)
	{
		mCommand = null;
		StartCoroutine(Load(a_onFinish));
	}

	private IEnumerator Load(Action a_onFinish)
	{
		WWW www = new WWW(mUrl);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			photo.mainTexture = new Texture2D(2, 2) { name = mUrl };
		}
		else
		{
			ShowDefaultPhoto();
		}
		www.Dispose();
		a_onFinish();
		SaveCalls.Call(mOnLoaded);
	}

	private void OnDestroy()
	{
		if (mCommand != null)
		{
			Singleton<PhotoLoaderManager>.instance.RemovePhoto(mCommand);
		}
	}
}
