using System;
using SimpleJSON;
using Social;

/// <summary>
/// The new player as the social profile tells of them. createUser registers them with it and
/// with the look they start with.
/// </summary>
public class UserToRegister : IDisposable
{
	private SNUserData mData;
	private Action mOnFilled;

	/// <summary>
	/// Asks the social network for the profile; a_onFilled runs once it is in, unless disposed.
	/// </summary>
	public void FillUserData(Action a_onFilled)
	{
		mOnFilled = a_onFilled;
		Singleton<SNManager>.instance.network.LoadUserData(OnUserDataLoaded);
	}

	/// <summary>
	/// The player takes the profile's social id, name and photo, and its sex if a_withSex.
	/// </summary>
	public void CopySocialDataToUser(bool a_withSex)
	{
		Player player = Singleton<User>.instance.playerData;
		player.SetSocialData(mData.id, (mData.firstName + " " + mData.lastName).Trim(), mData.photoURL, a_withSex ? mData.male : player.sex);
	}

	public JSONClass GetRegisterData()
	{
		Player player = Singleton<User>.instance.playerData;
		JSONClass data = new JSONClass();
		data["social_id"] = player.socialId;
		data["social_name"] = player.name;
		data["image_url"] = player.photoUrl;
		data["sex"] = player.sex ? "m" : "f";
		data["appearance"] = JsonUtils.ToJson(player.equipedItemsIds);
		return data;
	}

	public void Dispose()
	{
		mOnFilled = null;
	}

	private void OnUserDataLoaded(SNUserData a_data)
	{
		a_data.SetNullStringsToEmpty();
		mData = a_data;
		SaveCalls.Call(mOnFilled);
	}
}
