/*
 * Requests the shared storage contents. It has no fields.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.SharedStorageInfoRequest; }
		}
	}
}
