/*
 * Village request with no fields of its own, only the packet ID.
 */
namespace ServerLibrary.Packets
{
	public class VillageRequestPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.VillageRequest; }
		}
	}
}
