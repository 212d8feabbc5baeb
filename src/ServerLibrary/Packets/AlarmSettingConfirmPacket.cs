/*
 * Reply to an alarm setting change, carrying only a success flag.
 */
namespace ServerLibrary.Packets
{
	public class AlarmSettingConfirmPacket : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.AlarmSettingConfirm; }
		}
	}
}
