/*
 * Declares no fields of its own; ID always returns PacketID.GuildRandomRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildRandomRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildRandomRequest; }
		}
	}
}
