/*
 * Keeps the lock state and unlock terms of the player's rooms and raises OnUpdate whenever they
 * change. Reset seeds the table with an opened Hall and a closed Kitchen. The two parsers then
 * change it from server JSON: ParseRoomState opens the rooms named in an array, and
 * ParseRoomUnlockInfo reads each room's level and price from an object. Both parsers recognise
 * only the key "kitchen" and skip other keys. Callers read the result through IsUnlocked,
 * GetRoomInfo and isShopAvailable.
 */
using System.Collections.Generic;

using SimpleJSON;


public class PlayerHouse
{
	public enum E_RoomState
	{
		Opened,
		Closed
	}

	public struct RoomInfo_t
	{
		public E_RoomState state;
		public int unlockLevel;
		public int unlockPrice;
		public string unlockSpriteName;

		public RoomInfo_t(E_RoomState state, int unlockLevel, int unlockPrice, string unlockSpriteName)
		{
			this.state = state;
			this.unlockLevel = unlockLevel;
			this.unlockPrice = unlockPrice;
			this.unlockSpriteName = unlockSpriteName;
		}
	}

	private Dictionary<PlayerRoom.E_RoomTypes, RoomInfo_t> mRoomsInfo;

	private const string KITCHEN_UNLOCK_SPRITE_NAME = "/img/kitchen_closed.png";

	public event System.Action OnUpdate;

	/// <summary>
	/// True when the player has reached Settings.houseShopUnlockLevel or the Kitchen is opened;
	/// either condition alone is enough.
	/// </summary>
	public bool isShopAvailable
	{
		get
		{
            return Singleton<User>.instance.playerData.level >= Settings.houseShopUnlockLevel || mRoomsInfo[PlayerRoom.E_RoomTypes.Kitchen].state == E_RoomState.Opened;
        }
	}

	public PlayerHouse()
	{
		// Reset also raises OnUpdate, but no handler can be attached yet while the constructor is
		// running.
		Reset();
	}

	public void ParseRoomState(JSONNode json)
	{
		for (int i = 0; i < json.Count; ++i)
		{
			switch ((string)json[i])
			{
				case "kitchen":
					UpdateRoomInfo(PlayerRoom.E_RoomTypes.Kitchen, E_RoomState.Opened);
					break;
			}
		}

		SaveCalls.Call(OnUpdate);
	}

	public void ParseRoomUnlockInfo(JSONNode json)
	{
		JSONClass jsonObj = json.AsObject;

		foreach (KeyValuePair<string, JSONNode> roomInfo in jsonObj)
		{
			PlayerRoom.E_RoomTypes roomType = PlayerRoom.E_RoomTypes.Hall;
			bool roomFound = true;
			string spriteName;

			switch (roomInfo.Key)
			{
				case "kitchen":
					roomType = PlayerRoom.E_RoomTypes.Kitchen;
					spriteName = KITCHEN_UNLOCK_SPRITE_NAME;
					break;

				default:
					roomFound = false;
					spriteName = string.Empty;
					break;
			}

			if (roomFound)
			{
				// Keeps the room's current state and replaces only level, price and sprite; for
				// example, {"kitchen":{"level":5,"price":100}} gives unlock level 5 and price 100.
				UpdateRoomInfo(roomType, mRoomsInfo[roomType].state, roomInfo.Value["level"].AsInt, roomInfo.Value["price"].AsInt, spriteName);
			}
		}

		SaveCalls.Call(OnUpdate);
	}

	private void UpdateRoomInfo(PlayerRoom.E_RoomTypes type, E_RoomState state)
	{
		UpdateRoomInfo(type, state, mRoomsInfo[type].unlockLevel, mRoomsInfo[type].unlockPrice, string.Empty);
	}

	private void UpdateRoomInfo(PlayerRoom.E_RoomTypes type, E_RoomState state, int unlockLevel, int unlockPrice, string unlockSprite)
	{
		mRoomsInfo[PlayerRoom.E_RoomTypes.Kitchen] = new RoomInfo_t(state, unlockLevel, unlockPrice, unlockSprite);
	}

	public bool IsUnlocked(PlayerRoom.E_RoomTypes roomType)
	{
		RoomInfo_t roomInfo;

		// A room with no entry counts as locked.
		if (mRoomsInfo.TryGetValue(roomType, out roomInfo) && roomInfo.state == E_RoomState.Opened)
		{
			return true;
		}

		return false;
	}

	public RoomInfo_t GetRoomInfo(PlayerRoom.E_RoomTypes roomType)
	{
		RoomInfo_t roomInfo;
		// For a missing room, TryGetValue leaves the default struct: its state is Opened because
		// that is the enum's first value, level and price are zero, and the sprite is null.
		mRoomsInfo.TryGetValue(roomType, out roomInfo);

		return roomInfo;
	}

    public void Reset()
    {
        mRoomsInfo = new Dictionary<PlayerRoom.E_RoomTypes, RoomInfo_t>();
        mRoomsInfo[PlayerRoom.E_RoomTypes.Hall] = new RoomInfo_t(E_RoomState.Opened, 0, 0, string.Empty);
        mRoomsInfo[PlayerRoom.E_RoomTypes.Kitchen] = new RoomInfo_t(E_RoomState.Closed, 0, 0, string.Empty);

		SaveCalls.Call(OnUpdate);
	}
}
