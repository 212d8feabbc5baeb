/*
 * Request carrying one Message string, tagged PacketID.GuildInsertNoticeBoardRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildInsertNoticeBoardRequestPacket : AbstractRequestPacket, IPacket
	{
		public string Message;

		public PacketID ID
		{
			get { return PacketID.GuildInsertNoticeBoardRequest; }
		}
	}
}
