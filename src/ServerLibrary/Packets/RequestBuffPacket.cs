/*
 * Buff request with target and origin NetIDs, buff type and level, a probability, a generation
 * count and seed damage.
 */
namespace ServerLibrary.Packets
{
	public class RequestBuffPacket : IPacket
	{
		public NetID NetID;
		public NetID OriginNetID;
		public BuffTypeID BuffTypeID;
		public int BuffLevel;
		public int ProbabilityPerTT;
		public int CurrentGeneration;
		public int SeedDamage;

		public PacketID ID
		{
			get { return PacketID.RequestBuff; }
		}
	}
}
