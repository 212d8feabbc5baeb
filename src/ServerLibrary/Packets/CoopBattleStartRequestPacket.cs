/*
 * Request to start a co-op battle on a map, with an opponent id, a room id, bless flags and a
 * normal-ticket flag.
 */
namespace ServerLibrary.Packets
{
	public class CoopBattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public UserID OpponentID;
		public int RoomID;
		public bool[] UsingBless;
		public bool UseNormalTicket;

		public PacketID ID
		{
			get { return PacketID.CoopBattleStartRequest; }
		}
	}
}
