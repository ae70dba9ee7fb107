using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Which sprite collection holds each sprite, read from the server's collection info bundle: a
/// JSON object listing each collection's sprite names.
/// </summary>
public class TK2DCollectionInfoConfig : dlc.ILoadingBundleClient
{
	private const string BUNDLE_NAME = "TK2DCollectionInfo";

	private Dictionary<string, string> mCollectionBySprite = new Dictionary<string, string>();
	private Action mOnLoaded;

	public void LoadFromServer(Action a_onComplete)
	{
		mOnLoaded = a_onComplete;
		Singleton<dlc.BundleManager>.instance.Load(BUNDLE_NAME, typeof(TextAsset), this);
	}

	/// <summary>
	/// Null for a sprite that no collection holds.
	/// </summary>
	public string GetCollectionName(string a_spriteName)
	{
		string name;
		return mCollectionBySprite.TryGetValue(a_spriteName, out name) ? name : null;
	}

	public bool SpriteExist(string a_spriteName)
	{
		return mCollectionBySprite.ContainsKey(a_spriteName);
	}

	bool dlc.ILoadingBundleClient.needAssetsFromBundle
	{
		get { return true; }
	}

	void dlc.ILoadingBundleClient.OnLoadingComplete(string a_bundleName, UnityEngine.Object a_asset)
	{
		foreach (KeyValuePair<string, JSONNode> collection in JSON.Parse(((TextAsset)a_asset).text).AsObject)
		{
			foreach (JSONNode sprite in collection.Value.AsArray)
			{
				mCollectionBySprite[sprite.Value] = collection.Key;
			}
		}
		SaveCalls.Call(mOnLoaded);
	}
}
