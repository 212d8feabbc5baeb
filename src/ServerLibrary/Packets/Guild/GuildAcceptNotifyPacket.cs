/*
 * Notification holding a guild's name, its GuildID and a GuildEmblemMiniInfo, tagged
 * PacketID.GuildAcceptNotify.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAcceptNotifyPacket : IPacket
	{
		public string GuildName;
		public GuildID GuildID;
		public GuildEmblemMiniInfo GuildEmblemMiniInfo;

		public PacketID ID
		{
			get { return PacketID.GuildAcceptNotify; }
		}
	}
}
