/*
 * Spawns one-off effects for using or buying a buff under set roots, when animations are enabled.
 */
using UnityEngine;


    public class BuffSlotContentFX : BaseFXManager
    {
        public GameObject useBuffFXRoot;
        public GameObject useBuffFXPrefab;
        public GameObject buyBuffFXRoot;
        public GameObject buyBuffFXPrefab;

        private GameObject mUseBuffFXInstance;
        private GameObject mBuyBuffFXInstance;

        public void UseBuff()
        {
            // No new instance is made while the last one still exists. After it is destroyed, the
            // Unity null check passes and a new one can spawn.
            if (Settings.animationsEnabled && mUseBuffFXInstance == null)
            {
                mUseBuffFXInstance = GameObjectUtils.AddChild(useBuffFXRoot, useBuffFXPrefab, true, true);
            }
        }

        public void BuyBuff()
        {
            if (Settings.animationsEnabled && mBuyBuffFXInstance == null)
            {
                mBuyBuffFXInstance = GameObjectUtils.AddChild(buyBuffFXRoot, buyBuffFXPrefab, true, true);
            }
        }
    }
