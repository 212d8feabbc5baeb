/*
 * Reply listing ExplorationContributionData damage records and a long TotalDamage.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationContributionConfirmPacket : IPacket
	{
		public ExplorationContributionData[] DamageDatas;
		public long TotalDamage;

		public PacketID ID
		{
			get { return PacketID.ExplorationContributionConfirm; }
		}
	}
}
