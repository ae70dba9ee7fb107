/*
 * Builds the fixed rooms, a hall with seven slots and a kitchen with nine, as new instances on
 * each call. The order of the Add calls, not the enum order, sets the cycling order used by
 * GetNeighborSlot.
 */
using System.Collections.Generic;

public static class PlayerRoomFactory
{
	public static List<PlayerRoom> CreateAllPlayerRooms()
	{
		List<PlayerRoom> rooms = new List<PlayerRoom>();
		rooms.Add(CreateHall());
		rooms.Add(CreateKitchen());
		return rooms;
	}

	/// <summary>
	/// Slots such as Table, Chair, TV and Microwave belong to neither room, so HasSlot is false for
	/// them in both.
	/// </summary>
	public static PlayerRoom CreateHall()
	{
		List<PlayerRoom.E_RoomSlots> availableSlots = new List<PlayerRoom.E_RoomSlots>();
		availableSlots.Add(PlayerRoom.E_RoomSlots.Carpet);
		availableSlots.Add(PlayerRoom.E_RoomSlots.FloorHall);
		availableSlots.Add(PlayerRoom.E_RoomSlots.HallDecor);
		availableSlots.Add(PlayerRoom.E_RoomSlots.HallPoster);
		availableSlots.Add(PlayerRoom.E_RoomSlots.Sofa);
		availableSlots.Add(PlayerRoom.E_RoomSlots.WallHall);
		availableSlots.Add(PlayerRoom.E_RoomSlots.Window);
		return new PlayerRoom(PlayerRoom.E_RoomTypes.Hall, availableSlots);
	}

	public static PlayerRoom CreateKitchen()
	{
		List<PlayerRoom.E_RoomSlots> availableSlots = new List<PlayerRoom.E_RoomSlots>();
		// Blender comes first and WallKitchen last, so they become each other's neighbours when
		// cycling wraps.
		availableSlots.Add(PlayerRoom.E_RoomSlots.Blender);
		availableSlots.Add(PlayerRoom.E_RoomSlots.CoffeMaker);
		availableSlots.Add(PlayerRoom.E_RoomSlots.FloorKitchen);
		availableSlots.Add(PlayerRoom.E_RoomSlots.BeverageSection);
		availableSlots.Add(PlayerRoom.E_RoomSlots.IceMachine);
		availableSlots.Add(PlayerRoom.E_RoomSlots.IceCreamMachine);
		availableSlots.Add(PlayerRoom.E_RoomSlots.Kettle);
		availableSlots.Add(PlayerRoom.E_RoomSlots.Oven);
		availableSlots.Add(PlayerRoom.E_RoomSlots.WallKitchen);
		return new PlayerRoom(PlayerRoom.E_RoomTypes.Kitchen, availableSlots);
	}
}
