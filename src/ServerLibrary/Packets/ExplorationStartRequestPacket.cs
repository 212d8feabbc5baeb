/*
 * Start request naming an opponent, a match room, a map, per-bless flags and whether gems are
 * used.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID OpponentID;
		public int MatchRoomID;
		public MapID MapID;
		public bool[] UsingBless;
		public bool UseGem;

		public PacketID ID
		{
			get { return PacketID.ExplorationStartRequest; }
		}
	}
}
