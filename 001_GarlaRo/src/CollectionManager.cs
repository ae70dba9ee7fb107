/*
 * Static front end that turns sprite names into drawn tk2d sprites. DrawImage looks up the
 * collection name in sCollInfo, gets or creates the CollectionData in sCollections, and records
 * the sprite in sSpriteLoading. The collection's onDrawStart callback then moves the sprite to
 * sSpriteUsing. Each release of a sprite, whether explicit, from its destroy event or from a
 * redraw, frees it from its collections and queues DeleteUnusedCollections, which asks
 * CollectionMemory what to drop. Init must run before DrawImage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dlc;

public class CollectionManager
{
		static Dictionary<string, CollectionData> sCollections = new Dictionary<string, CollectionData>();
		/// <summary>
		/// A sprite can be in both maps at once: still shown by its old collection while it waits
		/// for a new one.
		/// </summary>
		static Dictionary<tk2dBaseSprite, CollectionData> sSpriteUsing = new Dictionary<tk2dBaseSprite, CollectionData>();
		static Dictionary<tk2dBaseSprite, CollectionData> sSpriteLoading = new Dictionary<tk2dBaseSprite, CollectionData>();
		static TK2DCollectionInfoConfig sCollInfo;
		static CollectionMemory sCollMemory;
		
		public static void Init(System.Action onComplete)
		{
				sCollInfo = new TK2DCollectionInfoConfig();
				sCollInfo.LoadFromServer(onComplete);
				
				// Only the first Init creates the memory policy and subscribes to sprite
				// destruction, so repeated Init calls do not add the handler twice.
				bool firstLoad = sCollMemory == null;
				if (firstLoad) {
						sCollMemory = new CollectionMemory();
						tk2dBaseSprite.OnSpriteDestroy += OnSpriteDestroy;
				}
		}
		
		static void OnSpriteDestroy(tk2dBaseSprite sprite)
		{
				// Does nothing outside play mode and during application quit.
				if (!Application.isPlaying || EventDispatcher.appQuitting)
						return;
				ResetSprite(sprite);
		}
		
		public static void CancelSprite(tk2dBaseSprite sprite)
		{
				CollectionData collection;
				if (sprite != null && sSpriteLoading.TryGetValue(sprite, out collection)) {
						// The maps are touched only if the collection still had a waiting list,
						// i.e. it is still loading. The collection the sprite was drawn with before is
						// released too.
						if (collection.CancelSpriteLoading(sprite)) {
								sSpriteLoading.Remove(sprite);
								if (sSpriteUsing.TryGetValue(sprite, out collection))
										collection.ResetSprite(sprite);
								sSpriteUsing.Remove(sprite);
								// Deletion is queued through the dispatcher rather than run
								// inline.
								EventDispatcher.instance.AddSingleCall(DeleteUnusedCollections);
						}
				}
		}
		
		/// <summary>
		/// Each rejected input still invokes onDrawEnd, so a caller waiting for that callback gets
		/// it.
		/// </summary>
		public static void DrawImage(tk2dBaseSprite sprite, string name, System.Action<tk2dBaseSprite> onDrawEnd = null, bool dontUnload = false)
		{
				if (sprite == null) {
						Debug.LogException(new Exception("[CollectionManager] null sprite"));
						SaveCalls.CallAndCatch(onDrawEnd, sprite);
						return;
				}
				if (string.IsNullOrEmpty(name)) {
						Debug.LogException(new Exception("[CollectionManager] empty sprite name"));
						SaveCalls.CallAndCatch(onDrawEnd, sprite);
						return;
				}
				var collectionName = sCollInfo.GetCollectionName(name);
				if (string.IsNullOrEmpty(collectionName)) {
						Debug.LogException(new Exception("[CollectionManager] No info sprite: " + name));
						SaveCalls.CallAndCatch(onDrawEnd, sprite);
						return;
				}
				// Clears any earlier pending request for this sprite, because Dictionary.Add below
				// throws on a duplicate key.
				ResetLoadingSprite(sprite);
				var collection = RequestCollection(collectionName);
				sSpriteLoading.Add(sprite, collection);
				collection.DrawImage(sprite, name, onDrawStart, onDrawEnd, dontUnload);
		}

		/// <summary>
		/// The collection calls this just before SetSprite. The sprite has just left
		/// sSpriteLoading, so ResetSprite only releases it from the collection it used before,
		/// which makes room for the Add.
		/// </summary>
		static void onDrawStart(tk2dBaseSprite sprite, CollectionData collection)
		{
				sSpriteLoading.Remove(sprite);
				ResetSprite(sprite);
				sSpriteUsing.Add(sprite, collection);
		}

		public static void LoadCollection(string collName)
		{
				RequestCollection(collName);
		}
		
		/// <summary>
		/// Deletes with scene-unloading rules first, then demotes next-scene pins for the scene
		/// that follows.
		/// </summary>
		public static void UnloadAll()
		{
				DeleteCollections(true);
				foreach (var pair in sCollections)
						pair.Value.OnNextSceneLoaded();
		}

		public static bool SpriteExist(string spriteName)
		{
			return sCollInfo.SpriteExist(spriteName);
		}
		
		/// <summary>
		/// sCollInfo is null afterwards, so Init must run again before DrawImage. OnLevelLoaded
		/// unsubscribes itself, so UnloadAll runs once for each Reset.
		/// </summary>
		public static void Reset()
		{
				SingletonBehaviour<EventDispatcher>.instance.OnLevelLoaded += OnLevelLoaded;
				sCollInfo = null;
		}
		
		/// <summary>
		/// Collects the distinct collection names behind the clips of equipped clothes and organs,
		/// creating any collection not yet requested, and pins each one for the next scene.
		/// </summary>
		public static void CachePlayerToTheNextScene(Player player)
		{
				var clothes = player.GetEquipedClothes();
				clothes.AddRange(player.GetEquipedOrgans());
				var names = new HashSet<string>();
				for (int i = 0; i < clothes.Count; ++i) {
						var cloth = clothes[i];
						if (!cloth.resourse.HasParts())
								continue;
						var parts = cloth.resourse.parts;
						for (int j = 0; j < parts.Length; ++j) {
								if (string.IsNullOrEmpty(parts[j].clip))
										continue;
								var collectionName = sCollInfo.GetCollectionName(parts[j].clip);
								if (string.IsNullOrEmpty(collectionName)) {
										Debug.LogWarning("[CollectionManager] null coll name for clip: " + parts[j].clip);
										continue;
								}
								names.Add(collectionName);
						}
				}
				foreach (var name in names) {
						var collection = RequestCollection(name);
						Debug.Log("[CollectionManager] cache collection to the next scene: " + name);
						collection.CacheForTheNextScene();
				}
		}
		
		static void OnLevelLoaded()
		{
				SingletonBehaviour<EventDispatcher>.instance.OnLevelLoaded -= OnLevelLoaded;
				UnloadAll();
		}
		
		static void ResetSprite(tk2dBaseSprite sprite)
		{
				CollectionData collection;
				// A loading sprite is handled entirely by ResetLoadingSprite; otherwise only the
				// collection in use releases it.
				if (!ResetLoadingSprite(sprite) && sSpriteUsing.TryGetValue(sprite, out collection)) {
						collection.ResetSprite(sprite);
						sSpriteUsing.Remove(sprite);
						EventDispatcher.instance.AddSingleCall(DeleteUnusedCollections);
				}
		}

		static bool ResetLoadingSprite(tk2dBaseSprite sprite)
		{
				CollectionData collection;
				if (sSpriteLoading.TryGetValue(sprite, out collection)) {
						collection.ResetSprite(sprite);
						sSpriteLoading.Remove(sprite);
						// The collection the sprite was drawn with before lets it go as well.
						if (sSpriteUsing.TryGetValue(sprite, out collection))
								collection.ResetSprite(sprite);
						sSpriteUsing.Remove(sprite);
						EventDispatcher.instance.AddSingleCall(DeleteUnusedCollections);
						return true;
				}
				return false;
		}
		
		static CollectionData RequestCollection(string collName)
		{
				CollectionData result;
				if (!sCollections.TryGetValue(collName, out result)) {
						// Collections requested here are never created with the never-unload flag.
						result = new CollectionData(collName, false);
						sCollections.Add(collName, result);
				}
				return result;
		}

		static void DeleteUnusedCollections()
		{
				DeleteCollections(false);
		}
		
		static void DeleteCollections(bool sceneUnloading)
		{
				// Before the first Init there is no memory policy, so nothing is deleted.
				if (sCollMemory == null)
						return;
				var deletion = sCollMemory.GetCollectionsToDelete(sCollections, sceneUnloading);
				foreach (var pair in deletion) {
						UnloadCollection(pair.Value);
						sCollections.Remove(pair.Key);
				}
				if (deletion.Count > 0)
						ResourceUnloader.UnloadUnusedAssets(false);
		}
		
		static void UnloadCollection(CollectionData collection)
		{
				// Both maps are cleaned before Unload, because Unload clears the collection's own
				// sprite lists.
				foreach (var sprite in collection.allLinkedSprites) {
						sSpriteUsing.Remove(sprite);
						sSpriteLoading.Remove(sprite);
				}
				collection.Unload();
		}
}
