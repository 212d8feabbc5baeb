/*
 * Asks for the week reward of one rank type. The empty constructor leaves RankType at its default.
 */
namespace ServerLibrary.Packets
{
	public class WeekRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public RankType RankType;

		public WeekRewardRequestPacket(RankType rankType)
		{
			RankType = rankType;
		}

		public WeekRewardRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.WeekRewardRequest; }
		}
	}
}
