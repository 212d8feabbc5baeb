/*
 * Requests the removal of socket items from ItemID at each position listed in RemovePoss.
 */
namespace ServerLibrary.Packets
{
	public class SocketItemRemoveRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public int[] RemovePoss;

		public PacketID ID
		{
			get { return PacketID.SocketItemRemoveRequest; }
		}
	}
}
