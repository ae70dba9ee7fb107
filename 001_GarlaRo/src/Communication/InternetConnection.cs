/*
 * Probes connectivity with one HTTP GET, polled each frame through the dispatcher's OnUpdate.
 * CheckInternet starts the request and sets a deadline. OnUpdate reports success when the request
 * finishes without error and with a nonempty body. It reports failure on an error, an empty body
 * or a passed deadline. Reset cancels a pending check.
 */
using System;
using UnityEngine;

namespace Communication
{
    public class InternetConnection
    {
        private const string TEST_INTERNET_URL = "http://www.msftncsi.com/ncsi.txt"; // официальный URL от Microsoft (Windows Phone уже давно использует)
        private const float LONG_TIMEOUT = 5f;
        /// <summary>
        /// Timeouts are in seconds, measured against Time.time.
        /// </summary>
        private const float SHORT_TIME_OUT = 1.5f;

        private WWW mWWW;
        private float mFinishRequestTime;
        private Action mOnInternetAvailable;
        private Action mOnNoConnection;

        public bool inProgress
        {
            get { return mWWW != null; }
        }

        public void CheckInternet(Action onInternetAvailable, Action onNoConnection, bool shortTimeout)
        {
            mOnInternetAvailable = onInternetAvailable;
            mOnNoConnection = onNoConnection;

            mWWW = new WWW(TEST_INTERNET_URL);
            // Example: a short check started at Time.time 10 has a deadline of 11.5.
            mFinishRequestTime = Time.time + (shortTimeout ? SHORT_TIME_OUT : LONG_TIMEOUT);

            EventDispatcher.instance.OnUpdate += OnUpdate;
        }

        /// <summary>
        /// Unsubscribes only while a request exists, matching the subscription made in
        /// CheckInternet.
        /// </summary>
        public void Reset()
        {
            mOnInternetAvailable = null;
            mOnNoConnection = null;
            if (mWWW != null)
            {
                EventDispatcher.instance.OnUpdate -= OnUpdate;
                WWWDispose.SafeDispose(mWWW);
                mWWW = null;
            }
        }

        /// <summary>
        /// Exactly one callback fires, after Reset has cleared both callbacks and the request, so the
        /// callback may start a new check.
        /// </summary>
        private void OnUpdate()
        {
            if (mWWW.isDone)
            {
                Action callback = string.IsNullOrEmpty(mWWW.error) && mWWW.text.Length > 0 ? mOnInternetAvailable : mOnNoConnection;
                Reset();
                SaveCalls.Call(callback);
            }
            else if (Time.time > mFinishRequestTime)
            {
                Action callback = mOnNoConnection;
                Reset();
                SaveCalls.Call(callback);
            }
        }
    }
}
