/*
 * Declares no fields of its own; ID always returns PacketID.GuildRankingInfoRequest.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildRankingInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildRankingInfoRequest; }
		}
	}
}
