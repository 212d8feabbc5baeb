/*
 * Carries a long score array for free-for-all.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleFreeForAllScoreNotifyPacket : IPacket
	{
		public long[] Scores;

		public PacketID ID
		{
			get { return PacketID.MultiBattleFreeForAllScoreNotify; }
		}
	}
}
