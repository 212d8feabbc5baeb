/*
 * Pairs a creature's NetID with an Index for PacketID.CreatureTransform.
 */
namespace ServerLibrary.Packets
{
	public class CreatureTransformPacket : IPacket
	{
		public NetID NetID;
		public int Index;

		public PacketID ID
		{
			get { return PacketID.CreatureTransform; }
		}
	}
}
