/*
 * Pairs a NetID with an attacker NetID under RequestElectricShockEnd.
 */
namespace ServerLibrary.Packets
{
	public class RequestElectricShockEndPacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;

		public PacketID ID
		{
			get { return PacketID.RequestElectricShockEnd; }
		}
	}
}
