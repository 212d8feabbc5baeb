/*
 * Server notice naming the map and room of a party battle start.
 */
namespace ServerLibrary.Packets
{
	public class PartyBattleStartFromServerNotifyPacket : IPacket
	{
		public MapID MapID;
		public int RoomID;

		public PacketID ID
		{
			get { return PacketID.PartyBattleStartFromServerNotify; }
		}
	}
}
