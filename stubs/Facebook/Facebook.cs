// Stand-in for the Facebook SDK (namespace Facebook.Unity), a sign-in service: it signs one
// stand-in user in with the permissions asked for, hands out a token, and answers the graph
// requests the game makes (me, me/friends, me/invitable_friends, me/permissions), app requests and
// feed shares.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	/// <summary>
	/// Only GET exists here, whereas the SDK's HttpMethod also has POST and DELETE.
	/// </summary>
	public enum HttpMethod
	{
		GET
	}

	/// <summary>
	/// The SDK's OGActionType also has ASKFOR and TURN.
	/// </summary>
	public enum OGActionType
	{
		SEND
	}

	public interface IResult
	{
		IDictionary<string, object> ResultDictionary { get; }

		bool Cancelled { get; }

		string Error { get; }
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	public static class FB
	{
		private class Result : IResult
		{
			public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();

			public bool Cancelled { get; set; }

			public string Error { get; set; }
		}

		/// <summary>The stand-in user.</summary>
		public const string USER_ID = "100001";

		private static readonly HashSet<string> sGranted = new HashSet<string>();

		/// <summary>The stand-in user's friends who do not play the game: invite token, name, picture.</summary>
		private static readonly string[][] sInvitableFriends =
		{
			new[] { "invite-token-kate", "Kate", "https://graph.facebook.example/kate/picture.png" },
			new[] { "invite-token-nina", "Nina", "https://graph.facebook.example/nina/picture.png" },
			new[] { "invite-token-paul", "Paul", "https://graph.facebook.example/paul/picture.png" }
		};

		/// <summary>Every app request and feed share made, latest last.</summary>
		public static readonly List<IDictionary<string, object>> Sent = new List<IDictionary<string, object>>();

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>
		/// Marks the SDK ready and runs the callback at once without reading any app id, unlike the
		/// SDK's FB.Init.
		/// </summary>
		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Action<IResult> callback)
		{
			LogIn(permissions, callback);
		}

		/// <summary>
		/// Grants every permission asked for without a dialog, and never cancels or fails, unlike
		/// the SDK's login.
		/// </summary>
		private static void LogIn(IEnumerable<string> permissions, Action<IResult> callback)
		{
			sGranted.UnionWith(permissions);
			AccessToken.CurrentAccessToken = new AccessToken("fb-token-" + USER_ID, USER_ID);
			Result result = new Result();
			result.ResultDictionary["access_token"] = AccessToken.CurrentAccessToken.TokenString;
			result.ResultDictionary["user_id"] = USER_ID;
			callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			sGranted.Clear();
		}

		/// <summary>
		/// Answers from fixed data with no network call: me/friends is always empty, and me has no
		/// email field.
		/// </summary>
		public static void API(string query, HttpMethod method, Action<IResult> callback)
		{
			Result result = new Result();
			if (!IsLoggedIn)
			{
				result.Error = "An active access token must be used to query information about the current user.";
			}
			else if (query.StartsWith("me/permissions"))
			{
				result.ResultDictionary["data"] = sGranted.Select(p => (object)new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }).ToList();
			}
			else if (query.StartsWith("me/invitable_friends"))
			{
				result.ResultDictionary["data"] = sInvitableFriends.Select(f => (object)new Dictionary<string, object>
				{
					{ "id", f[0] },
					{ "name", f[1] },
					{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", f[2] } } } } }
				}).ToList();
			}
			else if (query.StartsWith("me/friends"))
			{
				result.ResultDictionary["data"] = new List<object>();
			}
			else if (query.StartsWith("me"))
			{
				result.ResultDictionary["id"] = USER_ID;
				result.ResultDictionary["first_name"] = "Alex";
				result.ResultDictionary["last_name"] = "Stand-in";
				result.ResultDictionary["gender"] = "female";
			}
			else
			{
				result.Error = "Unknown path components: " + query;
			}
			callback(result);
		}

		/// <summary>
		/// Opens no dialog and never cancels, so every request counts as sent.
		/// </summary>
		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, Action<IResult> callback)
		{
			Result result = new Result();
			result.ResultDictionary["request"] = Sent.Count.ToString();
			result.ResultDictionary["to"] = to.ToList();
			Sent.Add(new Dictionary<string, object> { { "message", message }, { "action", actionType.ToString() }, { "object", objectId }, { "to", to.ToList() } });
			callback(result);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, Action<IResult> callback)
		{
			Result result = new Result();
			if (!IsLoggedIn)
			{
				result.Cancelled = true;
			}
			else
			{
				result.ResultDictionary["id"] = toId + "_" + Sent.Count;
				Sent.Add(new Dictionary<string, object> { { "to", toId }, { "link", link.ToString() }, { "caption", linkCaption }, { "picture", picture.ToString() } });
			}
			callback(result);
		}
	}
}
