/*
 * Request that sends the SMS and push alarm settings together.
 */
namespace ServerLibrary.Packets
{
	public class AlarmSettingRequestPacket : AbstractRequestPacket, IPacket
	{
		public AlarmInfo SmsAlarmInfo;
		public AlarmInfo PushAlarmInfo;

		public PacketID ID
		{
			get { return PacketID.AlarmSettingRequest; }
		}
	}
}
