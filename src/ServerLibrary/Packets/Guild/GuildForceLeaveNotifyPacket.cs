/*
 * Declares no fields; ID always returns PacketID.GuildForceLeaveNotify.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildForceLeaveNotifyPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildForceLeaveNotify; }
		}
	}
}
