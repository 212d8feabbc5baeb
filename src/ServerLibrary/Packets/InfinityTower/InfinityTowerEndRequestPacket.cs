/*
 * Request tagged InfinityTowerEndRequest that reports the stage, the play time in milliseconds,
 * the battle result and whether the run was canceled.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public int Stage;
		public int PlayTimeMillisecond;
		public BattleResult BattleResult;
		public bool Canceled;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerEndRequest; }
		}
	}
}
