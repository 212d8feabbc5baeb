/*
 * Shock request with target, origin and attacker NetIDs and an integer Depth.
 */
namespace ServerLibrary.Packets
{
	public class RequestElectricShockPacket : IPacket
	{
		public NetID NetID;
		public NetID OriginNetID;
		public NetID AttackerNetID;
		public int Depth;

		public PacketID ID
		{
			get { return PacketID.RequestElectricShock; }
		}
	}
}
