using UnityEngine;

namespace House
{
	/// <summary>
	/// The house's rooms: a closed room's cover (one per PlayerRoom.E_RoomTypes, in its order)
	/// shows while the owner has not opened it.
	/// </summary>
	public class RoomsController : MonoBehaviour
	{
		public GameObject[] closedRoomCovers;

		public void Init(PlayerHouse a_house)
		{
			for (int i = 0; i < closedRoomCovers.Length; i++)
			{
				closedRoomCovers[i].SetActive(!a_house.IsUnlocked((PlayerRoom.E_RoomTypes)i));
			}
		}
	}
}
