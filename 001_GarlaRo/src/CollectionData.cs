/*
 * Tracks one tk2d sprite collection that loads asynchronously from a bundle, and the sprites drawn
 * with it. The constructor asks BundleManager for the bundle. Until OnLoadingComplete instantiates
 * the prefab, DrawImage queues sprites in a waiting map keyed by sprite; after that it assigns
 * them at once and records them in the used set. Cache priority can only rise, through
 * UpdateCachePriorityToMax. CanBeDeleted combines the priority with the used set and the loading
 * state to decide whether the collection may be dropped. Unload nulls the used set, which marks
 * the object unloaded so that a late load completion is ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dlc;

public class CollectionData: ILoadingBundleClient
{
		/// <summary>
		/// Memory estimate used until the real textures have been measured: 1048576 bytes, which is
		/// 1 MB.
		/// </summary>
		const int DEF_TEXTURE_MEMORY_SIZE = 1048576;
		/// <summary>
		/// Counter shared by every collection. Each DrawImage bumps it and stamps the result on
		/// that collection, so a larger usageCounter means the collection was drawn more recently.
		/// </summary>
		static int sUsageCounter;
		HashSet<tk2dBaseSprite> mUsedSprites;
		tk2dSpriteCollectionData mTK2DCollectionData;
		ECachePriority mCachePriority;
		Dictionary<tk2dBaseSprite, WaitingSprite> mWaitingSprites;
		int mTextureMemorySize;
		int mUsageCounter;
		
		/// <summary>
		/// Members are compared with &lt; and &lt;=, so their order matters: each later member is a
		/// stronger level of keeping the collection in memory.
		/// </summary>
		enum ECachePriority
		{
				Normal,
				DontUnloadOnCurrentScene,
				DontUnloadOnTheNextScene,
				NeverUnload
		}
		
		struct WaitingSprite
		{
				public string spriteName;
				public Action<tk2dBaseSprite, CollectionData> onDrawStart;
				public Action<tk2dBaseSprite> onDrawEnd;
		}
		
		/// <summary>
		/// Without neverUnload the priority keeps its default of Normal.
		/// </summary>
		public CollectionData(string collName, bool neverUnload)
		{
				mUsedSprites = new HashSet<tk2dBaseSprite>();
				if (neverUnload)
						mCachePriority = ECachePriority.NeverUnload;
				Singleton<BundleManager>.instance.Load(collName, typeof(GameObject), this);
				
				mTextureMemorySize = DEF_TEXTURE_MEMORY_SIZE;
		}
		
		public void DrawImage(tk2dBaseSprite sprite, string spriteName, Action<tk2dBaseSprite, CollectionData> onDrawStart, Action<tk2dBaseSprite> onDrawEnd, bool dontUnload)
		{
				++sUsageCounter;
				mUsageCounter = sUsageCounter;
				if (dontUnload)
						UpdateCachePriorityToMax(ECachePriority.DontUnloadOnCurrentScene);
				
				if (isLoadingInProgress) {
						if (mWaitingSprites == null)
								mWaitingSprites = new Dictionary<tk2dBaseSprite, WaitingSprite>();
						var waiting = new WaitingSprite();
						waiting.onDrawStart = onDrawStart;
						waiting.onDrawEnd = onDrawEnd;
						waiting.spriteName = spriteName;
						WaitingSprite cachedValue;
						// A sprite that is already waiting is dropped first, because
						// Dictionary.Add throws on a duplicate key. The newer request replaces the
						// older one.
						if (mWaitingSprites.TryGetValue(sprite, out cachedValue))
								ResetSprite(sprite);
						mWaitingSprites.Add(sprite, waiting);
				} else {
						SetSpriteImage(sprite, spriteName, onDrawStart, onDrawEnd);
				}
		}
		
		/// <summary>
		/// Example: while a scene unloads, a DontUnloadOnCurrentScene collection counts as
		/// deletable, but DontUnloadOnTheNextScene and NeverUnload do not. At other times, a
		/// collection that is still loading or has any priority above Normal stays.
		/// </summary>
		public bool CanBeDeleted(bool sceneUnloading)
		{
				// A sprite destroyed before it was ever active gets no OnDestroy, so it never reset.
				mUsedSprites.RemoveWhere(s => s == null);
				if (mUsedSprites.Count > 0)
						return false;
				if (sceneUnloading)
						return mCachePriority <= ECachePriority.DontUnloadOnCurrentScene;
				if (isLoadingInProgress)
						return false;
				return mCachePriority == ECachePriority.Normal;
		}
		
		public void CacheForTheNextScene()
		{
				UpdateCachePriorityToMax(ECachePriority.DontUnloadOnTheNextScene);
		}
		
		/// <summary>
		/// Demotes the next-scene pin to a current-scene pin once the new scene is in, so the
		/// following scene unload may drop it.
		/// </summary>
		public void OnNextSceneLoaded()
		{
				if (mCachePriority == ECachePriority.DontUnloadOnTheNextScene)
						mCachePriority = ECachePriority.DontUnloadOnCurrentScene;
		}
		
		/// <summary>
		/// After this, isUnloaded reports true, which turns OnLoadingComplete into a no-op.
		/// </summary>
		public void Unload()
		{
				if (mTK2DCollectionData != null) {
						mTK2DCollectionData.UnloadTextures();
						UnityEngine.Object.Destroy(mTK2DCollectionData.gameObject);
						mTK2DCollectionData = null;
				}
				if (mWaitingSprites != null) {
						mWaitingSprites.Clear();
						mWaitingSprites = null;
				}
				mUsedSprites.Clear();
				mUsedSprites = null;
		}

		/// <summary>
		/// While loading, the sprite lives in the waiting map; once loaded, it lives in the used
		/// set. Each Debug.Assert checks that the sprite was actually present.
		/// </summary>
		public void ResetSprite(tk2dBaseSprite sprite)
		{
				if (isLoadingInProgress) {
						bool ok = CancelSpriteLoading(sprite);
						Debug.Assert(ok);
				} else {
						bool ok = mUsedSprites.Remove(sprite);
						Debug.Assert(ok);
				}
		}
		
		/// <summary>
		/// Returns true whenever a waiting map exists, even if this sprite was not in it. Returns
		/// false once loading has finished, or if no sprite ever waited.
		/// </summary>
		public bool CancelSpriteLoading(tk2dBaseSprite sprite)
		{
				if (mWaitingSprites != null) {
						bool ok = mWaitingSprites.Remove(sprite);
						Debug.Assert(ok);
						return true;
				}
				return false;
		}
		
		/// <summary>
		/// Yields the waiting sprites while any exist, otherwise the used set.
		/// </summary>
		public IEnumerable<tk2dBaseSprite> allLinkedSprites
		{
				get {
						if (mWaitingSprites != null) {
								foreach (var pair in mWaitingSprites)
										yield return pair.Key;
						} else {
								foreach (var sprite in mUsedSprites)
										yield return sprite;
						}
				}
		}
		
		public int usageCounter
		{
				get {
						return mUsageCounter;
				}
		}

		public int textureMemorySize
		{
				get {
						return mTextureMemorySize;
				}
		}

		bool ILoadingBundleClient.needAssetsFromBundle
		{
				get {
						return true;
				}				
		}
		
		void ILoadingBundleClient.OnLoadingComplete(string bundleName, UnityEngine.Object assetObj)
		{
				// Unload has already run, so the loaded asset is not instantiated.
				if (isUnloaded)
						return;
				var go = UnityEngine.Object.Instantiate(assetObj) as GameObject;
				go.name = "_loaded_collection__" + bundleName;
				// The copy survives scene loads; its lifetime is ended only by Unload.
				UnityEngine.Object.DontDestroyOnLoad(go);
				mTK2DCollectionData = go.GetComponent<tk2dSpriteCollectionData>();
				CalculateTextureMemorySize();
				if (mWaitingSprites != null) {
						foreach (var pair in mWaitingSprites)
								SetSpriteImage(pair.Key, pair.Value.spriteName, pair.Value.onDrawStart, pair.Value.onDrawEnd);
						mWaitingSprites.Clear();
						mWaitingSprites = null;
				}
		}

		/// <summary>
		/// Example: one 1024×1024 and one 512×512 texture give 1,310,720 pixels, times 4 bytes per
		/// pixel = 5,242,880 bytes.
		/// </summary>
		private void CalculateTextureMemorySize()
		{
				var textures = mTK2DCollectionData.inst.textures;
				int pixelCount = 0;
				for (int i = 0; i < textures.Length; ++i)
					pixelCount += textures[i].width * textures[i].height; // 32bit textures
				mTextureMemorySize = pixelCount * 4;
		}
		
		/// <summary>
		/// onDrawStart runs before SetSprite, so the caller's bookkeeping for the sprite is updated
		/// before the sprite joins mUsedSprites. onDrawEnd errors are caught.
		/// </summary>
		private void SetSpriteImage(tk2dBaseSprite sprite, string spriteName, Action<tk2dBaseSprite, CollectionData> onDrawStart, Action<tk2dBaseSprite> onDrawEnd)
		{
				SaveCalls.Call(onDrawStart, sprite, this);
				sprite.SetSprite(mTK2DCollectionData, spriteName);
				mUsedSprites.Add(sprite);
				SaveCalls.CallAndCatch(onDrawEnd, sprite);
		}
		
		/// <summary>
		/// Also true after Unload, because Unload nulls the instance.
		/// </summary>
		private bool isLoadingInProgress
		{
				get {
						return mTK2DCollectionData == null;
				}
		}

		private bool isUnloaded
		{
				get {
						return mUsedSprites == null;
				}
		}
		
		/// <summary>
		/// Only raises the priority. For example, NeverUnload is never lowered by a later
		/// DontUnloadOnCurrentScene request.
		/// </summary>
		private void UpdateCachePriorityToMax(ECachePriority value)
		{
				if (value <= mCachePriority)
						return;
				mCachePriority = value;
		}
}
