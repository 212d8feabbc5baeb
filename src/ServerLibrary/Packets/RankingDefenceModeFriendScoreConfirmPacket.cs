/*
 * Reply with a plain Success flag and ranker infos; unlike the result-code replies, it does not
 * implement ISuccessCheckPacket.
 */
namespace ServerLibrary.Packets
{
	public class RankingDefenceModeFriendScoreConfirmPacket : IPacket
	{
		public bool Success;
		public RankerDefenceModeInfo[] RankerDefenceModeInfo;

		public PacketID ID
		{
			get { return PacketID.RankingDefenceModeFriendScoreConfirm; }
		}
	}
}
