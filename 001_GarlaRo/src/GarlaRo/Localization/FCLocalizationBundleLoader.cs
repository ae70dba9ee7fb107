/*
 * Loads the localization config bundle and then locale bundles through the bundle manager,
 * tracking progress in a small state machine and passing each result on as an event. Init moves to
 * Initializing and requests the config; when it completes, the state becomes Idle and
 * OnInitComplete is raised. LoadLocalizationBundle moves to LoaginNewBundle; completion of any
 * other bundle returns to Idle and raises OnLocaleLoaded. An event carries null when the asset is
 * missing or lacks the expected component.
 */
using System;
using UnityEngine;
using dlc;

namespace GarlaRo.Localization
{
    public class FCLocalizationBundleLoader : ILoadingBundleClient
    {
        private enum EState
        {
            NotInited = 0,
            Initializing = 1,
            Idle = 2,
            LoaginNewBundle
        }

        private const string CONFIG_BUNDLE_NAME = "LocalizationConfig";

        private EState _state = EState.NotInited;

        public event Action<LocaleConfigContainer> OnInitComplete;
        public event Action<LocaleAssetsContainer> OnLocaleLoaded;

        public bool inited
        {
            // True in both Idle and LoaginNewBundle, so a locale load in progress still counts as
            // inited.
            get { return _state >= EState.Idle; }
        }

        public bool isLoading
        {
            get { return _state == EState.LoaginNewBundle; }
        }

        public void Init()
        {
            SetNewState(EState.NotInited, EState.Initializing);
            Singleton<BundleManager>.instance.Load(CONFIG_BUNDLE_NAME, typeof(GameObject), this);
        }

        public void LoadLocalizationBundle(string assetName)
        {
            SetNewState(EState.Idle, EState.LoaginNewBundle);
            Singleton<BundleManager>.instance.Load(assetName, typeof(GameObject), this);
        }

        private void SetNewState(EState oldState, EState newState)
        {
            _state = newState;
        }

        #region ILoadingBundleClient

        bool ILoadingBundleClient.needAssetsFromBundle
        {
            get { return true; }
        }

        void ILoadingBundleClient.OnLoadingComplete(string bundleName, UnityEngine.Object assetObj)
        {
            // Results are told apart only by bundle name: any name other than the config name is
            // handled as a locale bundle.
            switch (bundleName)
            {
                case CONFIG_BUNDLE_NAME:
                    {
                        // The state changes before the event is raised, so a handler that checks
                        // inited sees true and can request a locale straight away.
                        SetNewState(EState.Initializing, EState.Idle);

                        LocaleConfigContainer config = null;
                        GameObject loadObj = assetObj as GameObject;
                        if (loadObj != null)
                        {
                            config = loadObj.GetComponent<LocaleConfigContainer>();
                        }

                        SaveCalls.Call(OnInitComplete, config);
                    }
                    break;

                default:
                    {
                        SetNewState(EState.LoaginNewBundle, EState.Idle);

                        LocaleAssetsContainer locData = null;
                        GameObject loadObj = assetObj as GameObject;
                        if (loadObj != null)
                        {
                            locData = loadObj.GetComponent<LocaleAssetsContainer>();
                        }

                        SaveCalls.Call(OnLocaleLoaded, locData);
                    }
                    break;
            }
        }

        #endregion
    }
}
