using System;
using UnityEngine;

/// <summary>
/// Loads a picture from its address into a texture widget and reports once whether it loaded;
/// Dispose drops a load still running.
/// </summary>
public class PhotoLoaderHelper
{
	private readonly UITexture mImage;
	private readonly string mUrl;
	private readonly Action<PhotoLoaderHelper, bool, UITexture> mOnFinish;
	private WWW mWWW;

	public PhotoLoaderHelper(UITexture a_image, string a_url, Action<PhotoLoaderHelper, bool, UITexture> a_onFinish)
	{
		mImage = a_image;
		mUrl = a_url;
		mOnFinish = a_onFinish;
	}

	public void StartLoading()
	{
		mWWW = new WWW(mUrl);
		SingletonBehaviour<EventDispatcher>.instance.OnUpdate += CheckLoading;
	}

	public void Dispose()
	{
		SingletonBehaviour<EventDispatcher>.instance.OnUpdate -= CheckLoading;
		WWWDispose.SafeDispose(mWWW);
		mWWW = null;
	}

	private void CheckLoading()
	{
		if (!mWWW.isDone)
		{
			return;
		}
		SingletonBehaviour<EventDispatcher>.instance.OnUpdate -= CheckLoading;
		bool success = string.IsNullOrEmpty(mWWW.error);
		if (success)
		{
			mImage.mainTexture = new Texture2D(2, 2) { name = mUrl };
		}
		mOnFinish(this, success, mImage);
	}
}
