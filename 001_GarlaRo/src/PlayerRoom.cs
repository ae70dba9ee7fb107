/*
 * Describes a room by its type and an ordered list of the slots it offers. HasSlot checks
 * membership, and GetNeighborSlot steps through the list in stored order, wrapping at both ends.
 */
using System;
using System.Collections.Generic;

public class PlayerRoom
{
	public enum E_RoomTypes
	{
		Hall = 0,
		Kitchen,
		Undefined,
		
	}
	
	public enum E_RoomSlots
	{
		Undefined = 0,
		WallHall = 1,
		WallKitchen = 2,
		FloorHall = 3,
		FloorKitchen = 4,

		Window = 5,
		Sofa = 6,
		Cabinet = 7,
		Table = 8,
		Chair = 9,
		KitchenTable = 10,
		Carpet = 11,
		CoffeMaker = 12,
		Microwave = 13,
		Computer = 14,
		Kettle = 15,
		Stereo = 16,
		TV = 17,
		HallPoster = 18,
		HallDecor = 19,
		BeverageSection = 20,
		WashingMachine = 21,
		Oven = 22,
		IceMachine = 23,
		Blender = 24,
		IceCreamMachine = 25
	}

	private readonly List<E_RoomSlots> mAvailableSlots;
	private readonly E_RoomTypes mType;

	public PlayerRoom(E_RoomTypes roomType, IList<E_RoomSlots> availableSlots)
	{
		mType = roomType;
		// Copies the list, so later changes to the caller's list do not affect the room.
		mAvailableSlots = new List<E_RoomSlots>(availableSlots);
	}

	public E_RoomTypes type
	{
		get
		{
			return mType;
		}
	}

	public bool HasSlot(E_RoomSlots slot)
	{
		return mAvailableSlots.Contains(slot);
	}

	public bool HasSlot(string slotName)
	{
		// Enum.Parse is case-sensitive here and throws for a name that is not an E_RoomSlots
		// member.
		E_RoomSlots slot = (E_RoomSlots)Enum.Parse(typeof(E_RoomSlots), slotName);
		return HasSlot(slot);
	}

	public E_RoomSlots GetNeighborSlot(E_RoomSlots slot, bool next)
	{
		int index = mAvailableSlots.IndexOf(slot);
		if(next)
		{
			index++;
			if(index >= mAvailableSlots.Count)
			{
				index -= mAvailableSlots.Count;
			}
		}
		else
		{
			index--;
			if(index < 0)
			{
				index += mAvailableSlots.Count;
			}
		}
		// In the hall's seven slots, Window at index 6 with next gives 7, which wraps to 0,
		// Carpet. Carpet with previous gives -1, which wraps to 6, Window.
		return mAvailableSlots[index];
	}
}
