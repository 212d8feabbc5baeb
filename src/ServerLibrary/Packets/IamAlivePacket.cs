/*
 * Empty message tagged IamAlive. Its type and packet ID are its whole content.
 */
namespace ServerLibrary.Packets
{
	public class IamAlivePacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.IamAlive; }
		}
	}
}
