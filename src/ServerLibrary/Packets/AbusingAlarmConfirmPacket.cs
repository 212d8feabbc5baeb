/*
 * Empty reply packet; only its packet id carries meaning.
 */
namespace ServerLibrary.Packets
{
	public class AbusingAlarmConfirmPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.AbusingAlarmConfirm; }
		}
	}
}
