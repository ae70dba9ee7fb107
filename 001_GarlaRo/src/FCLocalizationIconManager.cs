/*
 * Keeps one live copy of a LocaleIconsContainer and looks up icon textures in it by name. The
 * constructor instantiates the container found in Resources, LoadBunle asks the bundle manager for
 * a newer one, and OnLoadingComplete swaps that one in. Each swap keeps the new copy across scene
 * loads and destroys the previous one.
 */
using System;
using UnityEngine;
using dlc;

public class FCLocalizationIconManager : ILoadingBundleClient
{
    private const string ICONS_BUNDLE_NAME = "LocalizationIcons";

    private LocaleIconsContainer mIconsContainer;

    public FCLocalizationIconManager()
    {
        GameObject loadObj = Resources.Load<GameObject>(ICONS_BUNDLE_NAME);
        SetNewIconsContainer(loadObj);
    }

    public void LoadBunle()
    {
        Singleton<BundleManager>.instance.Load(ICONS_BUNDLE_NAME, typeof(GameObject), this);
    }

    public Texture2D GetIcon(string iconName)
    {
        // Linear search by texture name; the first match is returned, and null means no icon has
        // that name.
        foreach (Texture2D icon in mIconsContainer.icons)
        {
            if (icon.name == iconName)
            {
                return icon;
            }
        }

        return null;
    }

    #region ILoadingBundleClient

    public bool needAssetsFromBundle
    {
        get { return true; }
    }

    public void OnLoadingComplete(string bundleName, UnityEngine.Object assetObj)
    {
        if (assetObj == null)
        {
            return;
        }

        SetNewIconsContainer(assetObj);
    }

    #endregion

    private void SetNewIconsContainer(UnityEngine.Object assetObj)
    {
        GameObject newIconContainer = UnityEngine.Object.Instantiate(assetObj) as GameObject;
        UnityEngine.Object.DontDestroyOnLoad(newIconContainer);

        if (mIconsContainer != null)
        {
            UnityEngine.Object.Destroy(mIconsContainer.gameObject);
        }

        mIconsContainer = newIconContainer.GetComponent<LocaleIconsContainer>();
    }
}
