/*
 * Requests that opening begin for the box _SortNum.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxOpenStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public int _SortNum;

		public PacketID ID
		{
			get { return PacketID.TreasureBoxOpenStartRequest; }
		}
	}
}
