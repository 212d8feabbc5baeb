/*
 * Start request carrying a map, an opponent, a room ID, per-bless flags, a ticket choice and an
 * InfoTime value.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public UserID OpponentID;
		public int RoomID;
		public bool[] UsingBless;
		public bool UseNormalTicket;
		public long InfoTime;

		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleStartRequest; }
		}
	}
}
