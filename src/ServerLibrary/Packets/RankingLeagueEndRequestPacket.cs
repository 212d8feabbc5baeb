/*
 * End request carrying whether the battle was won.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public bool IsWin;

		public RankingLeagueEndRequestPacket(bool isWin)
		{
			IsWin = isWin;
		}

		/// <summary>
		/// Leaves IsWin false; it is kept because the bool constructor removes the implicit one.
		/// </summary>
		public RankingLeagueEndRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.RankingLeagueEndRequest; }
		}
	}
}
