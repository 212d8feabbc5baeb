/*
 * Declares no fields; ID always returns PacketID.GuildNotifyUpdateGuildInfo.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNotifyUpdateGuildInfoPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildNotifyUpdateGuildInfo; }
		}
	}
}
