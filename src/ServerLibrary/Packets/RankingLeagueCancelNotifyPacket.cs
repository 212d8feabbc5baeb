/*
 * Notice with no fields, identified only by RankingLeagueCancelNotify.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueCancelNotifyPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RankingLeagueCancelNotify; }
		}
	}
}
