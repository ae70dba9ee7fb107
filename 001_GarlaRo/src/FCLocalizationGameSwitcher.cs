/*
 * Runs a language switch from inside the game. It blocks clicks, starts loading the new locale
 * bundle and sends a changeLanguage request to the server, then restarts the game once both have
 * finished. A MultipleLock holds one key for the request and one for the localization; each
 * completion handler releases its key, and OnAllComplete fires when both are free. sInstance
 * tracks one switch at a time, and starting another switch or a game restart detaches the previous
 * one.
 */
using UnityEngine;
using SimpleJSON;

public class FCLocalizationGameSwitcher
{
    private const string KEY_REQUEST = "request";
    private const string KEY_LOCALIZATION = "localization";

    private static FCLocalizationGameSwitcher sInstance = null;
    private MultipleLock mLock;

    private FCLocalizationGameSwitcher(SystemLanguage newLocale)
    {
        ResourceSingletonBehaviour<winSystem.PermanentWindows>.instance.LockClicksUntilSceneUnloading();

        Singleton<GameModel>.instance.OnGameRestart += OnGameRestarted;

        mLock = new MultipleLock();
        mLock.OnUnlocked += OnAllComplete;
        mLock.Lock(KEY_REQUEST, true);
        mLock.Lock(KEY_LOCALIZATION, true);

        FCLocalization.instance.OnLocaleChanged += OnLocaleChanged;
        FCLocalization.instance.SetLocale(newLocale);

        SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.changeLanguage, HandleChangeLanguage);
        SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.changeLanguage, null,
            "language", Singleton<LocalizationManager>.instance.GetLocaleID(newLocale));
    }

    public static void SwitchLocaleFromGame(SystemLanguage newLocale)
    {
        if (sInstance != null)
        {
            // The old switcher unsubscribes and its request handler is replaced before the new one
            // subscribes, so its pending callbacks can no longer unlock or restart.
            sInstance.Reset();

        }

        sInstance = new FCLocalizationGameSwitcher(newLocale);
    }

    private void Reset()
    {
        Singleton<GameModel>.instance.OnGameRestart -= OnGameRestarted;
        mLock.OnUnlocked -= OnAllComplete;
        mLock = null;

        FCLocalization.instance.OnLocaleChanged -= OnLocaleChanged;
        SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.changeLanguage, null);

        sInstance = null;
    }

    private void OnGameRestarted()
    {
        Reset();
    }

    private void OnLocaleChanged()
    {
        mLock.Unlock(KEY_LOCALIZATION, true);
    }

    private void HandleChangeLanguage(JSONNode json)
    {
        mLock.Unlock(KEY_REQUEST, true);
    }

    private void OnAllComplete()
    {
        Reset();
        GameModel.RestartGame();
    }
}
