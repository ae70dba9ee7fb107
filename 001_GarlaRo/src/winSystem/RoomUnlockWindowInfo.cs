/*
 * Carries the room type and room info for the room unlock window, and gives RoomUnlockWindow as
 * its window type.
 */
namespace winSystem
{
	/// <summary>
	/// Unlocking a room of the house.
	/// </summary>
	public class RoomUnlockWindowInfo : BaseWindowInfo
	{
		public readonly PlayerRoom.E_RoomTypes roomType;
		public readonly PlayerHouse.RoomInfo_t roomInfo;

		public RoomUnlockWindowInfo(PlayerRoom.E_RoomTypes a_roomType, PlayerHouse.RoomInfo_t a_roomInfo)
		{
			roomType = a_roomType;
			roomInfo = a_roomInfo;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.RoomUnlockWindow; }
		}
	}
}
