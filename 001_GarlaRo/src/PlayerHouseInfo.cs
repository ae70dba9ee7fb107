/*
 * Builds one PlayerRoom per type from PlayerRoomFactory and looks rooms up by type. GetRoom
 * returns null for a type with no room, such as Undefined.
 */
using System.Collections.Generic;

public class PlayerHouseInfo
{
	private Dictionary<PlayerRoom.E_RoomTypes, PlayerRoom> mRooms;

	public PlayerHouseInfo()
	{
		mRooms = new Dictionary<PlayerRoom.E_RoomTypes, PlayerRoom>();
		List<PlayerRoom> rooms = PlayerRoomFactory.CreateAllPlayerRooms();
		foreach(PlayerRoom room in rooms)
		{
			AddRoom(room);
		}
	}

	private void AddRoom(PlayerRoom room)
	{
		mRooms.Add(room.type, room);
	}

	public PlayerRoom GetRoom(PlayerRoom.E_RoomTypes type)
	{
		PlayerRoom room;
		if(mRooms.TryGetValue(type, out room))
		{
			return room;
		}
		return null;
	}
}
