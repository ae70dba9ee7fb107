using UnityEngine;
using System;
using System.Collections.Generic;
using Communication;

public class CollectionMemory
{
		const int MB = 1048576;
		const int RESERVED_APP_MEMORY = 150 * MB;
		const float RESERVED_COEF = 0.5f;
		
		int mAvailableMemoryPool;
		List<KeyValuePair<string, CollectionData>> mCollectionsToDelete;
		List<KeyValuePair<string, CollectionData>> mCanBeDeleted;
		
		public CollectionMemory()
		{
				mCollectionsToDelete = new List<KeyValuePair<string, CollectionData>>();
				mCanBeDeleted = new List<KeyValuePair<string, CollectionData>>();
				UpdatePoolSize(GetPlatformAvailableMemory());
		}
		
		public IList<KeyValuePair<string, CollectionData>> GetCollectionsToDelete(Dictionary<string, CollectionData> collections, bool sceneUnloading)
		{
				mCollectionsToDelete.Clear();
				mCanBeDeleted.Clear();
				int currentMemory = 0;
				int deletableMemory = 0;
				foreach (var pair in collections) {
						int memSize = pair.Value.textureMemorySize;
						if (pair.Value.CanBeDeleted(sceneUnloading)) {
								mCanBeDeleted.Add(pair);
								deletableMemory += memSize;
						}
						currentMemory += memSize;
				}
				if (currentMemory > mAvailableMemoryPool) {
						int memoryToFree = currentMemory - mAvailableMemoryPool;
#if UNITY_EDITOR
						Debug.Log(string.Format("[CollectionMemory] deleting: {0}/{1}/{2}/{3}/{4} {5}MB/{6}MB", 
						                        sceneUnloading, collections.Count, currentMemory >> 20, mAvailableMemoryPool >> 20, mCanBeDeleted.Count, memoryToFree >> 20, deletableMemory >> 20));
#endif
						if (deletableMemory > memoryToFree) {
								mCanBeDeleted.Sort(CompareCollections);
								int madeFree = 0;
								for (int i = 0; i < mCanBeDeleted.Count; ++i) {
										mCollectionsToDelete.Add(mCanBeDeleted[i]);
										madeFree += mCanBeDeleted[i].Value.textureMemorySize;
										if (madeFree >= memoryToFree)
												break;
								}
						} else {
								for (int i = 0; i < mCanBeDeleted.Count; ++i)
										mCollectionsToDelete.Add(mCanBeDeleted[i]);
						}
				}
				return mCollectionsToDelete.AsReadOnly();
		}
		
		void UpdatePoolSize(int allAvailableMemory)
		{
				mAvailableMemoryPool = Mathf.RoundToInt((allAvailableMemory - RESERVED_APP_MEMORY) * RESERVED_COEF);
				mAvailableMemoryPool = Mathf.Max(0, mAvailableMemoryPool);
				Debug.Log(string.Format("[CollectionMemory] all memory: {0}, pool: {1}", allAvailableMemory, mAvailableMemoryPool));
		}
		
		static int GetPlatformAvailableMemory()
		{
				if (Gallator.Utils.System.LowMemory.LowMemoryLogic.isLowMemoryEnvironment)
						return 0;
				var sysObject = new AndroidJavaClass("com.ixvevik.utils.System");
				var memoryInMB = sysObject.CallStatic<int>("GetMemoryClass");
				sysObject.Dispose();
				return memoryInMB * MB;
		}
		
		static int CompareCollections(KeyValuePair<string, CollectionData> one, KeyValuePair<string, CollectionData> two)
		{
				return one.Value.usageCounter.CompareTo(two.Value.usageCounter);
		}
}
