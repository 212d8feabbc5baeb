/*
 * Carries a bare int Result with no IsSuccess check, tagged
 * PacketID.GuildBattleSearchResultNotify.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleSearchResultNotifyPacket : IPacket
	{
		public int Result;

		public PacketID ID
		{
			get { return PacketID.GuildBattleSearchResultNotify; }
		}
	}
}
