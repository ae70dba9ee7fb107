/*
 * Loads one event bundle at a time, once the game's data manager is initialized. It instantiates
 * the bundle's root object, keeps it across scene loads, and hands its CEAssets to OnComplete or
 * raises OnError. mBundleName and mAssets together encode the state: both null when idle, only the
 * name set while loading, and both set when loading is done.
 */
using UnityEngine;
using System;

namespace CalendarEvent
{
	public class CEBundleLoader : dlc.ILoadingBundleClient
	{
		private string mBundleName;
		private CEAssets mAssets;

		/*/////////////////////////////////////////////////////*/
		// properties
		/*/////////////////////////////////////////////////////*/

		private event Action<CEAssets> mOnComplete;
		public event Action<CEAssets> OnComplete
		{
			add{ mOnComplete += value; }
			remove{ mOnComplete -= value; }
		}

		private event Action mOnError;
		public event Action OnError
		{
			add{ mOnError += value; }
			remove{ mOnError -= value; }
		}

		/*/////////////////////////////////////////////////////*/
		// interface
		/*/////////////////////////////////////////////////////*/
		public void Load( string aBundleName )
		{
			// A repeat request for the current name raises completion again if the assets exist,
			// and otherwise keeps waiting on the pending load; Load(null) while idle does nothing.
			if (mBundleName == aBundleName)
			{
				if ( mAssets != null )
					LoadingComplete();
				return;
			}

			Reset();

			mBundleName = aBundleName;

			if (Singleton<GameModel>.instance.dataManager.inited == true)
			{
				OnDataManagerInitialized();
			}
			else
			{
				Singleton<GameModel>.instance.dataManager.OnInit += OnDataManagerInitialized;
			}
		}

		public void Reset()
		{
			// This is checked before mBundleName is cleared, because inProgress reads the name and
			// RemoveLoadCallback needs it.
			if ( inProgress )
			{
				Singleton<GameModel>.instance.dataManager.OnInit -= OnDataManagerInitialized;
				Singleton<dlc.BundleManager>.instance.RemoveLoadCallback( mBundleName, this );
			}

			mBundleName = null;

			if ( mAssets != null )
			{
				GameObject.Destroy( mAssets.gameObject );
				mAssets = null;
			}
		}
		/*/////////////////////////////////////////////////////*/
		// properties
		/*/////////////////////////////////////////////////////*/

		public string bundleName
		{
			get{ return mBundleName; }
		}

		public bool inProgress
		{
			get{ return mBundleName != null && mAssets == null; }
		}

		/*/////////////////////////////////////////////////////*/

		private void OnDataManagerInitialized()
		{
			Singleton<dlc.BundleManager>.instance.Load( mBundleName, typeof(GameObject), this );
		}



		bool dlc.ILoadingBundleClient.needAssetsFromBundle
		{
			get{ return true; }
		}

		void dlc.ILoadingBundleClient.OnLoadingComplete(string bundleName, UnityEngine.Object assetObj)
		{
			// A null asset, a non-GameObject asset or a root without CEAssets all reach
			// LoadingComplete with mAssets null, which raises OnError.
			GameObject instance = assetObj == null ? null : GameObject.Instantiate(assetObj) as GameObject;
			if ( instance == null )
			{
				LoadingComplete();
				return;
			}

			GameObject.DontDestroyOnLoad(instance);

			mAssets = instance.GetComponent<CEAssets>();
			LoadingComplete();
		}

		private void LoadingComplete()
		{
			if ( mAssets == null )
			{
				// Clearing the name lets a later Load of the same bundle start over instead of
				// being treated as a repeat.
				mBundleName = null;
				SaveCalls.Call( mOnError );
			}
			else
			{
				SaveCalls.Call( mOnComplete, mAssets );
			}
		}
	}

}
