using System;
using Social;

/// <summary>
/// Wall posts that tell the player's friends of a success. A post may wait for a picture of its
/// own (a screenshot) and goes out when SetCustomPicture gives it; otherwise it shows the type's
/// picture from the server.
/// </summary>
public class ViralsInfo : Singleton<ViralsInfo>
{
	public enum E_Viral_Type
	{
		win_show,
		win_wheel_fortune
	}

	/// <summary>
	/// How the post is made: the network's post dialog, with a picture.
	/// </summary>
	public enum E_Viral_Post_Type
	{
		PostImageDialog
	}

	private SNPostData mWaitingPost;
	private Action<bool> mWaitingCallback;

	/// <summary>
	/// The caption is the localized ET_VIRAL_&lt;TYPE&gt; with the args put in, the description
	/// ET_VIRAL_&lt;TYPE&gt;_DESCRIPTION. a_onPosted gets whether the post was made.
	/// </summary>
	public void SendViral(E_Viral_Type a_type, E_Viral_Post_Type a_postType, Action<bool> a_onPosted, bool a_waitForCustomPicture, params string[] a_args)
	{
		string key = "ET_VIRAL_" + a_type.ToString().ToUpperInvariant();
		string server = Communication.RequestURL.serverURL;
		SNPostData post = new SNPostData();
		post.caption = string.Format(FCLocalization.instance.GetStr(key), a_args);
		post.description = FCLocalization.instance.GetStr(key + "_DESCRIPTION");
		post.link = server;
		post.picture = server + "img/viral_" + a_type + ".png";
		if (a_waitForCustomPicture)
		{
			mWaitingPost = post;
			mWaitingCallback = a_onPosted;
		}
		else
		{
			Post(post, a_onPosted);
		}
	}

	/// <summary>
	/// Sends the waiting post with the picture; without one (null) it keeps the type's picture.
	/// </summary>
	public void SetCustomPicture(string a_picture)
	{
		if (mWaitingPost == null)
		{
			return;
		}
		SNPostData post = mWaitingPost;
		mWaitingPost = null;
		if (a_picture != null)
		{
			post.picture = a_picture;
		}
		Post(post, mWaitingCallback);
	}

	/// <summary>
	/// Only the real network takes posts; for a guest the post is not made.
	/// </summary>
	private static void Post(SNPostData a_post, Action<bool> a_onPosted)
	{
		SNManager manager = Singleton<SNManager>.instance;
		if (manager.socialNetworkMode)
		{
			manager.network.MakePost(a_post, a_onPosted);
		}
		else
		{
			SaveCalls.Call(a_onPosted, false);
		}
	}
}
