/*
 * Requests that title TitleTableID be equipped.
 */
namespace ServerLibrary.Packets
{
	public class TitleEquipRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TitleTableID;

		public PacketID ID
		{
			get { return PacketID.TitleEquipRequest; }
		}
	}
}
