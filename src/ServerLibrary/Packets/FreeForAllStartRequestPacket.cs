/*
 * Request naming a MapID and whether gems are used to start.
 */
namespace ServerLibrary.Packets
{
	public class FreeForAllStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public bool UseGem;

		public PacketID ID
		{
			get { return PacketID.FreeForAllStartRequest; }
		}
	}
}
