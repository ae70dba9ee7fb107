/*
 * Asks the Graph API for the current user's permissions and adds each entry whose status is
 * "granted" through AddPermission. It then hands off to the base class's OnRequestCompleted.
 */
using Facebook.Unity;
using Social.FacebookNS;

namespace Social.FacebookNS
{
	public class FBPermissionsCommand : SNPermissionsCommand
	{
		public FBPermissionsCommand(string[] perms, ISNBaseFactory factory) : base(perms, factory)
		{
		}

		public override void Run()
		{
			FB.API("me/permissions", HttpMethod.GET, OnRequestCompleted);
		}

		private void OnRequestCompleted(IResult result)
		{
			TryToParseResponse(result);
			// Runs after parsing, even when the response was null or had no data list.
			OnRequestCompleted();
		}

		private void TryToParseResponse(IResult result)
		{
			if (result == null)
			{
				UnityEngine.Debug.LogException(new System.Exception("[FB] Permissions error response: null response"));
				return;
			}

            var dataArr = FBParseUtils.GetDataArray(result);

			if(dataArr == null)
				return;

			for(int i = 0; i < dataArr.Count; i++)
			{
				var data = FBResultDataWrapper.Wrap(dataArr[i]);
				if(data["status"].value.Equals("granted"))
				{
					// data["permission"] becomes its string through BaseData's implicit
					// conversion.
					AddPermission(data["permission"]);
				}
			}
		}
	
	}
}
