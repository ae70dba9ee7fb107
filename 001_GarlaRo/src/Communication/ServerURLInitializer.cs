/*
 * Posts a JSON body describing the build (project, version, environment, platform, social) to a
 * settings endpoint. On a successful reply it keeps the "data" node in a static field shared by
 * all instances. Run only builds the body and hooks OnUpdate to the dispatcher's per-frame event,
 * so the request starts on a later frame once the network is reachable. OnUpdate polls until the
 * request is done, unhooks itself, parses the reply or logs the error, releases the request and
 * then raises OnComplete.
 */
using System;
using UnityEngine;

namespace Communication
{
    public class ServerURLInitializer
    {
        private const string KEY_PROJECT = "project";
        private const string KEY_VERSION = "version";
        private const string KEY_ENV = "env";
        private const string KEY_PLATFORM = "platform";
        private const string KEY_SOCIAL = "social";

        private const string KEY_STATUS = "status";
        private const string KEY_DATA = "data";
        private const string KEY_ERROR_MSG = "errorMsg";
        private const string KEY_ERROR_CODE = "errorCode";

        private const string STATUS_OK = "ok";
        private const string STATUS_ERROR = "error";

        private const string ENV = "release";
        private const string PLATFORM = "android";
        private const string PROJECT = "garlaro";

        private const string URL = "https://settings.backend.gameserver.example/";

        /// <summary>
        /// Stays null until a reply with status "ok" arrives; a failed attempt leaves any earlier
        /// value in place.
        /// </summary>
        private static SimpleJSON.JSONNode sConfigData;

        public static SimpleJSON.JSONNode configData
        {
            get { return sConfigData; }
        }

        private byte[] mByteBody;
        private WWW mWWW;

        public event Action OnComplete;

        /// <summary>
        /// Set once the request finishes, whether it succeeded or failed, and never set back to
        /// false.
        /// </summary>
        private bool mIsCompleted;

        public bool isCompleted
        {
            get { return mIsCompleted; }
        }

        public void Run()
        {
            var json = new SimpleJSON.JSONClass();
            json.Add(KEY_PROJECT, PROJECT);
            json.Add(KEY_VERSION, "2.6.25");
            json.Add(KEY_ENV, ENV);
            json.Add(KEY_PLATFORM, PLATFORM);
            json.Add(KEY_SOCIAL, "fb");

            mByteBody = System.Text.Encoding.UTF8.GetBytes(json.ToString());

            // Nothing is sent here; the request is created inside OnUpdate the next time the
            // dispatcher fires.
            SingletonBehaviour<EventDispatcher>.instance.OnUpdate += this.OnUpdate;
        }

        private void OnUpdate()
        {
            if (mWWW == null)
            {
                // While offline, each frame returns early and tries again on the next frame, so no
                // request is created without a connection.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return;
                }
                else
                {
                    mWWW = new WWW(URL, mByteBody);
                }

            }

            if (!mWWW.isDone)
            {
                return;
            }

            mIsCompleted = true;
            SingletonBehaviour<EventDispatcher>.instance.OnUpdate -= this.OnUpdate;
            if (string.IsNullOrEmpty(mWWW.error))
            {
                try
                {
                    var root = SimpleJSON.JSON.Parse(mWWW.text);
                    // A reply that parses but lacks status "ok" is thrown with its raw text, so it
                    // is logged through the same catch as a parse failure and sConfigData is left
                    // unchanged.
                    if (root[KEY_STATUS].Value != STATUS_OK)
                    {
                        throw new System.Exception(mWWW.text);
                    }
                    sConfigData = root[KEY_DATA];
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("[ServerUrlInitializer] www error: " + mWWW.error);
            }

            mWWW.Dispose();
            mWWW = null;
            mByteBody = null;
            
            // Raised on success and on failure alike, so listeners have to check configData for
            // null themselves.
            SaveCalls.Call(OnComplete);
        }

        private bool inProgress
        {
            get { return null != mWWW || null != mByteBody; }
        }
    }

}
