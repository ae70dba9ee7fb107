/*
 * Loads the social settings asset from Resources once; if it is missing, it logs an error and
 * creates an empty instance. SetSocialNetwork points the reference atlas at the atlas in the given
 * network's folder and remembers the network name. GetSocialResourcePath then uses that name as a
 * folder prefix.
 */
using UnityEngine;

namespace Social
{
    public class SNSettings : ScriptableObject
    {
        public static SNSettings instance
        {
            get
            {
                if(sInstance == null)
                {
                    sInstance = Resources.Load<SNSettings>(FC_SOCIAL_SETTINGS_ASSET_NAME);  
                    if(sInstance == null)
                    {                                        
						Debug.LogError("[SocialSettings] add SocialSettings to the 'Resource' directory: " + FC_SOCIAL_SETTINGS_ASSET_NAME);                        
						sInstance = CreateInstance<SNSettings>();                        
					}                
					// Init runs once for each loaded instance, right after it is loaded or
					// created.
					sInstance.Init();     
				}              
				return sInstance;          
			}       
		}

		private void Init()
		{
			// A replacement left over from a previous editor play session is cleared here.
			// Otherwise the reference atlas would keep pointing at stale data. The empty instance
			// made for a missing asset has no reference atlas.
			if(referenceAtlas != null && referenceAtlas.replacement != null)
			{
				referenceAtlas.replacement = null;
				Debug.LogError("[SNSettings] reference is already exists. Don't change the scprips during game is running in editor", referenceAtlas);
			}
		}
        
		public void SetSocialNetwork(string networkName)
        {
			// Example: with "fb", the path "[SN]/UISocialAtlas_REF" becomes
			// "fb/UISocialAtlas_REF"; if that atlas is missing, Resources.Load returns null, and
			// the replacement is set to null.
			UIAtlas atlas = Resources.Load<UIAtlas>(SOCIAL_ATLAS_PATH.Replace(NETWORK_TAG, networkName));			
			if(referenceAtlas != null)
				referenceAtlas.replacement = atlas;
			mNetworkName = networkName;
        }

		public string GetSocialResourcePath(string resourceName)
		{
			// Before SetSocialNetwork runs, the name is null, so "icon" gives "/icon".
			return mNetworkName + "/" + resourceName;
		}
        
		private const string FC_SOCIAL_SETTINGS_ASSET_NAME = "FCSocialSettings";
		private const string NETWORK_TAG = "[SN]";
		private const string SOCIAL_ATLAS_PATH = NETWORK_TAG + "/UISocialAtlas_REF";
		private const string EN_LOC_FILE_PATH = NETWORK_TAG + "/social_en";
		private const string RU_LOC_FILE_PATH = NETWORK_TAG + "/social_ru";

        private static SNSettings sInstance;
        public UIAtlas referenceAtlas;
        
		private string mNetworkName;		
	}
}
