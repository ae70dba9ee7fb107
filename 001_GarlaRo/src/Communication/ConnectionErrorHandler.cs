/*
 * Shows a restart dialog after a connection error. Run stores the message tag and error data, then
 * probes the internet. If the internet is reachable, the caller's tag is shown; otherwise a fixed
 * not-reachable tag is shown and the error type is set to HttpError. In both cases the error data
 * is recorded for restart before the dialog appears, and the dialog's button restarts the game.
 */
using winSystem;

namespace Communication
{
    public class ConnectionErrorHandler
    {
        private const string NO_CONNECTION_TAG = "ET_NETWORK_ERROR_SERVER_NOT_REACHABLE";

        private string mMessageTag;
        private RestartErrorKeeper.SErrorData mErrorData;
        private InternetConnection mInternetConnection; 

        public ConnectionErrorHandler()
        {
            mInternetConnection = new InternetConnection();
        }

        public void Run(string messageTag, RestartErrorKeeper.SErrorData errData, bool shortTimeout)
        {
            mMessageTag = messageTag;
            mErrorData = errData;
            mInternetConnection.CheckInternet(OnInternetAvailable, OnNoConnection, shortTimeout);
        }

        public void Reset()
        {
            mInternetConnection.Reset();
        } 

        private void OnNoConnection()
        {
            mErrorData.SetErrType(RestartErrorKeeper.EErrorType.HttpError);
            ShowWindow(NO_CONNECTION_TAG);
        }

        private void OnInternetAvailable()
        {
            ShowWindow(mMessageTag);
        }

        private void ShowWindow(string locTag)
        {
            RestartErrorKeeper.AddRestartErrorInfo(mErrorData);
            WinHelper.ShowInfoMessageWithAction(locTag, "ET_REBOOT", GameModel.RestartGame, string.Empty, null, true);
        }
    }
}
