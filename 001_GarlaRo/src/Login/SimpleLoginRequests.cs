/*
 * Completes the base login flow by sending the current social network's access token and network
 * name, with no extra post-loading step.
 */
using Login;

namespace Login
{
    public class SimpleLoginRequests : LoginRequests
    {
        protected override void OnReadyToSendLoginRequest()
        {
            this.SendLoginRequest(Singleton<Social.SNManager>.instance.network.accessToken, Singleton<Social.SNManager>.instance.network.name);
        }
    }
}
