/*
 * Declares no fields of its own; ID always returns PacketID.GuildNoticeBoardRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNoticeBoardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildNoticeBoardRequest; }
		}
	}
}
