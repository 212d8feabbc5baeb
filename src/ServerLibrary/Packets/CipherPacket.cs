/*
 * Packet delivering a byte array under the cipher packet id.
 */
namespace ServerLibrary.Packets
{
	public class CipherPacket : IPacket
	{
		public byte[] Table;

		public PacketID ID
		{
			get { return PacketID.CipherPacketID; }
		}
	}
}
