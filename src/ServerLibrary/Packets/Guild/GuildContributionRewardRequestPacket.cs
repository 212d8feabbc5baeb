/*
 * Declares no fields of its own; ID always returns PacketID.GuildContributionRewardRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildContributionRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildContributionRewardRequest; }
		}
	}
}
