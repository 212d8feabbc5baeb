/*
 * Request for the village user list, with no fields beyond its packet ID.
 */
namespace ServerLibrary.Packets
{
	public class VillageGetUserListRequestPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.VillageGetUserListRequest; }
		}
	}
}
