namespace dlc
{
	/// <summary>
	/// Waits for a bundle that BundleManager loads; gets the bundle's asset, or null when it needs none.
	/// </summary>
	public interface ILoadingBundleClient
	{
		bool needAssetsFromBundle { get; }

		void OnLoadingComplete(string a_bundleName, UnityEngine.Object a_asset);
	}
}
