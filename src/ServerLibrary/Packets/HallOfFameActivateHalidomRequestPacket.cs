/*
 * Request carrying a SelectedBuff number and a Message string, tagged
 * PacketID.HallOfFameActivateHalidomRequest.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameActivateHalidomRequestPacket : AbstractRequestPacket, IPacket
	{
		public int SelectedBuff;
		public string Message;

		public PacketID ID
		{
			get { return PacketID.HallOfFameActivateHalidomRequest; }
		}
	}
}
