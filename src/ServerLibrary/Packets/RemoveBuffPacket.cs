/*
 * Names a NetID and the BuffTypeID to remove from it.
 */
namespace ServerLibrary.Packets
{
	public class RemoveBuffPacket : IPacket
	{
		public NetID NetID;
		public BuffTypeID BuffTypeID;

		public PacketID ID
		{
			get { return PacketID.RemoveBuff; }
		}
	}
}
