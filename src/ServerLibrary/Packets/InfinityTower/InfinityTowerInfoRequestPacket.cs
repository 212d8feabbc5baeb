/*
 * Empty request tagged InfinityTowerInfoRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.InfinityTowerInfoRequest; }
		}
	}
}
