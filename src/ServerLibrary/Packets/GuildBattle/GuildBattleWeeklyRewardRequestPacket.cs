/*
 * Declares no fields of its own; ID always returns PacketID.GuildBattleWeeklyRewardRequest.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleWeeklyRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildBattleWeeklyRewardRequest; }
		}
	}
}
