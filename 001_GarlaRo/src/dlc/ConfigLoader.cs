using System;
using System.Collections.Generic;
using SimpleJSON;

namespace dlc
{
	/// <summary>
	/// Fetches the list of bundles for BundleManager; the game's loader says how and from where.
	/// </summary>
	public abstract class ConfigLoader
	{
		private Action<Dictionary<string, BundleMeta>> mOnLoaded;

		internal bool isLocal
		{
			get { return IsLocal(); }
		}

		internal void Run(Action<Dictionary<string, BundleMeta>> a_onLoaded)
		{
			mOnLoaded = a_onLoaded;
			Load();
		}

		protected abstract void Load();

		protected abstract IEnumerable<KeyValuePair<string, JSONNode>> IterateAllData(object a_answer);

		/// <summary>
		/// True when the bundles ship with the game instead of coming from the server.
		/// </summary>
		protected abstract bool IsLocal();

		/// <summary>
		/// Hands the list on; a failed load hands on none.
		/// </summary>
		protected void LoadingComplete(bool a_failed, object a_answer)
		{
			Dictionary<string, BundleMeta> metas = null;
			if (!a_failed)
			{
				metas = new Dictionary<string, BundleMeta>();
				foreach (KeyValuePair<string, JSONNode> kvp in IterateAllData(a_answer))
				{
					metas[kvp.Key] = new BundleMeta(kvp.Key, kvp.Value);
				}
			}
			mOnLoaded(metas);
		}
	}
}
