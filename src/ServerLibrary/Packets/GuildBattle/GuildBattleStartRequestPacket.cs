/*
 * Request naming a MapID, a GuildID, an opponent UserID, a RoomID and a UseGem flag, tagged
 * PacketID.GuildBattleStartRequest.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public GuildID GuildID;
		public UserID OpponentID;
		public int RoomID;
		public bool UseGem;

		public PacketID ID
		{
			get { return PacketID.GuildBattleStartRequest; }
		}
	}
}
