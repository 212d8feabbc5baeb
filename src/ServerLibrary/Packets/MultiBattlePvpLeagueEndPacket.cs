/*
 * End-of-battle data for a PvP league match, holding the battle result and the ranking result.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattlePvpLeagueEndPacket : IPacket
	{
		public MultiBattleResult Result;
		public RankingBattleResult RankingBattleResult;

		public PacketID ID
		{
			get { return PacketID.MultiBattlePvpLeagueEnd; }
		}
	}
}
