using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace dlc
{
	/// <summary>
	/// Downloads the content bundles that the server's list names, keeps each downloaded bundle
	/// (also over a game restart), and hands the requested assets to their clients on a later frame.
	/// Background loading fetches a category's bundles a few at a time.
	/// </summary>
	public class BundleManager
	{
		private const string BUNDLES_PATH = "bundles/";
		private const float LOADING_TIMEOUT = 60f;

		private struct Request
		{
			public Type type;
			public ILoadingBundleClient client;
		}

		private string mRootURL;
		private Dictionary<string, BundleMeta> mMetas;
		private Action mOnInit;
		private readonly Dictionary<string, AssetBundle> mBundles = new Dictionary<string, AssetBundle>();
		private readonly Dictionary<string, List<Request>> mRequests = new Dictionary<string, List<Request>>();
		private readonly Dictionary<string, WWW> mDownloads = new Dictionary<string, WWW>();
		private readonly Dictionary<string, float> mStartTimes = new Dictionary<string, float>();
		private readonly List<string> mBackgroundQueue = new List<string>();
		private readonly HashSet<string> mBackgroundSet = new HashSet<string>();
		private Action mOnBackgroundComplete;

		public event Action OnLoadingError;
		public event Action OnTimeoutLoadingError;

		public int backgroundLoadingMaxBundlesNum { get; set; } = 1;

		/// <summary>
		/// Sizes of the bundles of the last background load, and of those of them downloaded.
		/// </summary>
		public long overallBundlesSize { get; private set; }
		public long loadedBundlesSize { get; private set; }

		public void Init(string a_serverURL, ConfigLoader a_configLoader, Action a_onComplete)
		{
			mRootURL = a_configLoader.isLocal ? "file://" + Application.streamingAssetsPath + "/" : a_serverURL + BUNDLES_PATH;
			mOnInit = a_onComplete;
			a_configLoader.Run(OnMetaLoaded);
		}

		/// <summary>
		/// The client gets the bundle's main asset (named as the bundle) of the type; loads asked for
		/// before Init completes wait for it.
		/// </summary>
		public void Load(string a_name, Type a_type, ILoadingBundleClient a_client)
		{
			List<Request> requests;
			if (!mRequests.TryGetValue(a_name, out requests))
			{
				requests = new List<Request>();
				mRequests[a_name] = requests;
			}
			requests.Add(new Request { type = a_type, client = a_client });
			Listen();
		}

		public void RemoveLoadCallback(string a_name, ILoadingBundleClient a_client)
		{
			List<Request> requests;
			if (mRequests.TryGetValue(a_name, out requests))
			{
				requests.RemoveAll(r => r.client == a_client);
			}
		}

		/// <summary>
		/// Downloads the category's bundles; onlyFirstSession keeps those the first session needs,
		/// and then a sex keeps those for both sexes and for that one.
		/// </summary>
		public void LoadBundlesFromServer(BundleMeta.ECategory a_category, Action a_onComplete, bool a_onlyFirstSession, bool? a_sex)
		{
			mOnBackgroundComplete = a_onComplete;
			mBackgroundQueue.Clear();
			mBackgroundSet.Clear();
			overallBundlesSize = 0;
			loadedBundlesSize = 0;
			foreach (BundleMeta meta in mMetas.Values)
			{
				if (meta.category != a_category || a_onlyFirstSession && (!meta.firstSession || a_sex.HasValue && meta.sex.HasValue && meta.sex != a_sex))
				{
					continue;
				}
				mBackgroundSet.Add(meta.name);
				overallBundlesSize += meta.size;
				if (mBundles.ContainsKey(meta.name))
				{
					loadedBundlesSize += meta.size;
				}
				else
				{
					mBackgroundQueue.Add(meta.name);
				}
			}
			Listen();
		}

		/// <summary>
		/// Drops the list, the loads and their callbacks; the downloaded bundles stay.
		/// </summary>
		public void Reset()
		{
			mMetas = null;
			mOnInit = null;
			mRequests.Clear();
			mDownloads.Clear();
			mStartTimes.Clear();
			mBackgroundQueue.Clear();
			mBackgroundSet.Clear();
			mOnBackgroundComplete = null;
			overallBundlesSize = 0;
			loadedBundlesSize = 0;
		}

		private void OnMetaLoaded(Dictionary<string, BundleMeta> a_metas)
		{
			if (a_metas == null)
			{
				SaveCalls.Call(OnLoadingError);
				return;
			}
			mMetas = a_metas;
			Listen();
			SaveCalls.Call(mOnInit);
		}

		private void Listen()
		{
			EventDispatcher dispatcher = SingletonBehaviour<EventDispatcher>.instance;
			dispatcher.OnUpdate -= Update;
			dispatcher.OnUpdate += Update;
		}

		private void Update()
		{
			foreach (KeyValuePair<string, WWW> pair in mDownloads.ToArray())
			{
				if (pair.Value.isDone)
				{
					mDownloads.Remove(pair.Key);
					OnDownloaded(pair.Key, pair.Value);
				}
				else if (Time.realtimeSinceStartup - mStartTimes[pair.Key] > LOADING_TIMEOUT)
				{
					Fail(pair.Key, "timeout", OnTimeoutLoadingError);
				}
			}
			if (mMetas == null)
			{
				return;
			}
			foreach (string name in mRequests.Keys.ToArray())
			{
				if (mBundles.ContainsKey(name))
				{
					Deliver(name);
				}
				else
				{
					Download(name);
				}
			}
			while (mBackgroundQueue.Count > 0 && mDownloads.Keys.Count(mBackgroundSet.Contains) < backgroundLoadingMaxBundlesNum)
			{
				Download(mBackgroundQueue[0]);
				mBackgroundQueue.RemoveAt(0);
			}
			if (mOnBackgroundComplete != null && mBackgroundQueue.Count == 0 && !mDownloads.Keys.Any(mBackgroundSet.Contains))
			{
				Action onComplete = mOnBackgroundComplete;
				mOnBackgroundComplete = null;
				onComplete();
			}
		}

		private void Download(string a_name)
		{
			if (!mDownloads.ContainsKey(a_name))
			{
				mDownloads[a_name] = new WWW(mRootURL + a_name);
				mStartTimes[a_name] = Time.realtimeSinceStartup;
			}
		}

		private void OnDownloaded(string a_name, WWW a_www)
		{
			AssetBundle bundle = a_www.error == null ? AssetBundle.LoadFromMemory(a_www.bytes) : null;
			if (bundle == null)
			{
				Fail(a_name, a_www.error, OnLoadingError);
				return;
			}
			mBundles[a_name] = bundle;
			if (mBackgroundSet.Contains(a_name))
			{
				loadedBundlesSize += mMetas[a_name].size;
			}
		}

		/// <summary>
		/// A failed bundle of the game's content (one the list names) ends its loads and the
		/// background load, and raises the loading error, which stops the game. Another bundle's
		/// clients get no asset, so each takes its own error path.
		/// </summary>
		private void Fail(string a_name, string a_error, Action a_loadingError)
		{
			Debug.LogWarning("[BundleManager] " + a_name + " failed: " + a_error);
			mDownloads.Remove(a_name);
			List<Request> requests;
			mRequests.TryGetValue(a_name, out requests);
			mRequests.Remove(a_name);
			if (mMetas.ContainsKey(a_name))
			{
				mBackgroundQueue.Clear();
				mOnBackgroundComplete = null;
				SaveCalls.Call(a_loadingError);
				return;
			}
			for (int i = 0; requests != null && i < requests.Count; i++)
			{
				requests[i].client.OnLoadingComplete(a_name, null);
			}
		}

		private void Deliver(string a_name)
		{
			List<Request> requests = mRequests[a_name];
			mRequests.Remove(a_name);
			foreach (Request r in requests)
			{
				r.client.OnLoadingComplete(a_name, r.client.needAssetsFromBundle ? mBundles[a_name].LoadAsset(a_name, r.type) : null);
			}
		}
	}
}
