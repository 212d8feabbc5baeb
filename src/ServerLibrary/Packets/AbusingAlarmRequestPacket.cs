/*
 * Request packet carrying an ABUSING_TYPE value and a free-text ToolInfo string.
 */
namespace ServerLibrary.Packets
{
	public class AbusingAlarmRequestPacket : AbstractRequestPacket, IPacket
	{
		public enum ABUSING_TYPE : int
		{
		}

		public ABUSING_TYPE AbusingType;
		public string ToolInfo;

		public PacketID ID
		{
			get { return PacketID.AbusingAlarmRequest; }
		}
	}
}
