/*
 * Gives the game a single entry point for localized strings and keeps the localization manager
 * filled from the current locale asset container. On construction it looks in Resources for a
 * container matching the manager's current locale. LoadLocaleFromServer first loads the config
 * bundle through the bundle loader and, once that is inited, requests the desired locale's bundle.
 * Each loaded container replaces the current one: its five text files are registered with the
 * manager, the manager switches locale, and OnLocaleChanged is raised. The icon manager is created
 * and owned here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GarlaRo.Localization;
using UnityEngine;
using Random = UnityEngine.Random;

public class FCLocalization : Singleton<FCLocalization>
{
    private const string FILE_NAME_SOCIAL = "social";
    private const string FILE_NAME_MAIN = "main";
    private const string FILE_NAME_TUTOR = "tutor";
    private const string FILE_NAME_HINT = "hint";
    private const string FILE_NAME_TUTOR_ICON = "tutorIcon";

    private const string USER_NAME_TAG = "#username#";
    private const string SOCIAL_TAG = "ET_SOCIAL_";

    private const string LOC_KEY_DAYS = "ET_TIMER_DAYS_SHORT";

    private LocaleAssetsContainer mCurrentLocale;

    private FCLocalizationIconManager mIconManager;
    private FCLocalizationBundleLoader mBundleLoader;

    public event System.Action OnLocaleChanged;

    public FCLocalizationIconManager iconManager
    {
        get { return mIconManager; }
    }

    public FCLocalization()
    {
        Singleton<LocalizationManager>.instance.SetDefaultLocFile(FILE_NAME_MAIN);

        mIconManager = new FCLocalizationIconManager();
        mBundleLoader = new FCLocalizationBundleLoader();
        // Handlers are attached before any load starts, so config or locale bundles finishing
        // later always reach this instance.
        mBundleLoader.OnInitComplete += OnInitConfigLoadingComplete;
        mBundleLoader.OnLocaleLoaded += OnLocalizationLoaded;

        // The Resources lookup is synchronous, so strings can be available before any bundle
        // arrives; if no asset or container is found, the manager is left as it is.
        TryLoadLocaleFromResources();
    }

    public string LocalizeTime(int seconds, bool showZeroHours = true)
    {
        return StringUtils.TimeToString(seconds, GetStr(LOC_KEY_DAYS), showZeroHours);
    }

    public void LoadLocaleFromServer()
    {
        // The first call only starts the bundle loads; when the config arrives,
        // OnInitConfigLoadingComplete calls back here, and that second pass requests the desired
        // locale.
        if (mBundleLoader.inited)
        {
            SetLocale(Singleton<LocalizationManager>.instance.desiredLocale);
        }
        else
        {
            mIconManager.LoadBunle();
            mBundleLoader.Init();
        }
    }

    public void SetLocale(SystemLanguage locale)
    {
        string assetName = GetLocalizationAssetName(locale);
        mBundleLoader.LoadLocalizationBundle(assetName);
    }

    /// <summary>
    /// Returns true only when a locale load was started; an unknown id is logged and returns false,
    /// and so does a request for the language already loaded.
    /// </summary>
    public bool CheckLocaleSwitching(string newLangId)
    {
        LocaleObject locObj = Singleton<LocalizationManager>.instance.GetLocaleById(newLangId);
        if (locObj == null)
        {
            Debug.LogException(new Exception("[LocalizationManager] unknown locale: " + newLangId));
            return false;
        }

        // With no current locale yet, any known id starts a load.
        if (mCurrentLocale != null && mCurrentLocale.language == locObj.language) return false;

        SetLocale(locObj.language);

        return true;
    }

    public string GetStr(string key)
    {
        string fileName = string.Empty;
        // Only keys that start with ET_SOCIAL_ go to the social file; every other key is looked up
        // with an empty file name.
        if (key.IndexOf(SOCIAL_TAG) == 0)
        {
            fileName = FILE_NAME_SOCIAL;
        }

        return Singleton<LocalizationManager>.instance.GetStr(fileName, key);
    }

    public string GetTutorialStr(string key)
    {
        return Singleton<LocalizationManager>.instance.GetStr(FILE_NAME_TUTOR, key);
    }

    public IDictionary<string, string> GetTutorPhrases()
    {
        return Singleton<LocalizationManager>.instance.GetPhrases(FILE_NAME_TUTOR);
    }

    public string GetTutorIcons()
    {
        return Singleton<LocalizationManager>.instance.GetFileContent(FILE_NAME_TUTOR_ICON);
    }

    public IDictionary<string, string> GetHints()
    {
        return Singleton<LocalizationManager>.instance.GetPhrases(FILE_NAME_HINT);
    }

    private void OnInitConfigLoadingComplete(LocaleConfigContainer configContainer)
    {
        Singleton<LocalizationManager>.instance.SetConfig(configContainer);
        LoadLocaleFromServer();
    }

    private void OnLocalizationLoaded(LocaleAssetsContainer localeData)
    {
        SetNewLocaleObject(localeData);
    }

    private void LoadLocalizationFiles()
    {
        LocalizationManager.SLocFile locFile = new LocalizationManager.SLocFile();

        LocalizationManager locManager = Singleton<LocalizationManager>.instance;
        // The manager is cleared before the five files of mCurrentLocale are registered under its
        // language, so this method requires mCurrentLocale to be set.
        locManager.Clear();

        locFile.name = FILE_NAME_MAIN;
        locFile.file = mCurrentLocale.main;
        locManager.SetFile(mCurrentLocale.language, locFile);

        locFile.name = FILE_NAME_TUTOR;
        locFile.file = mCurrentLocale.tutorial;
        locManager.SetFile(mCurrentLocale.language, locFile);

        locFile.name = FILE_NAME_TUTOR_ICON;
        locFile.file = mCurrentLocale.tutorialIcons;
        locManager.SetFile(mCurrentLocale.language, locFile);

        locFile.name = FILE_NAME_HINT;
        locFile.file = mCurrentLocale.hints;
        locManager.SetFile(mCurrentLocale.language, locFile);

        locFile.name = FILE_NAME_SOCIAL;
        locFile.file = mCurrentLocale.social;
        locManager.SetFile(mCurrentLocale.language, locFile);

        // The last argument tells the manager whether the config bundle has already been loaded.
        locManager.SwitchToLocale(mCurrentLocale.language, false, true, mBundleLoader.inited);
    }

    private void TryLoadLocaleFromResources()
    {
        string assetName = GetLocalizationAssetName(Singleton<LocalizationManager>.instance.currentLocale);
        GameObject loadObj = Resources.Load<GameObject>(assetName);
        if (loadObj == null) return;

        LocaleAssetsContainer newLocaleAssets = loadObj.GetComponent<LocaleAssetsContainer>();
        if (newLocaleAssets == null) return;

        SetNewLocaleObject(newLocaleAssets);
    }

    private void SetNewLocaleObject(LocaleAssetsContainer newLocaleAssetsContainer)
    {
        if (newLocaleAssetsContainer != null)
        {
            mCurrentLocale = newLocaleAssetsContainer;
            LoadLocalizationFiles();
        }

        // Raised even when the container is null, for example when a locale bundle had no
        // LocaleAssetsContainer, so listeners waiting on a switch are still released.
        SaveCalls.Call(OnLocaleChanged);
    }

    public static string ReplaceUserName(string locStr)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(locStr);

        // Every occurrence of #username# is replaced with the current player's name.
        sb.Replace(USER_NAME_TAG, Singleton<User>.instance.playerData.name);

        return sb.ToString();
    }

    private static string GetLocalizationAssetName(SystemLanguage locale)
    {
        // The same name is used for the Resources fallback and for the bundle request, so both
        // sources must share this prefix and suffix.
        string assetName = "fbFC" + Singleton<LocalizationManager>.instance.GetLocaleID(locale) + "LocaleData";
        return assetName;
    }
}
