/*
 * Packet applying a buff of a given type and level to NetID, with OriginNetID named alongside it.
 */
namespace ServerLibrary.Packets
{
	public class AddBuffPacket : IPacket
	{
		public NetID NetID;
		public NetID OriginNetID;
		public BuffTypeID BuffTypeID;
		public int BuffLevel;
		public int CurrentGeneration;
		public int SeedDamage;

		public PacketID ID
		{
			get { return PacketID.AddBuff; }
		}
	}
}
