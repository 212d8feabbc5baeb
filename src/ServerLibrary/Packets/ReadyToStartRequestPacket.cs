/*
 * Request with no fields, identified only by ReadyToStartRequest.
 */
namespace ServerLibrary.Packets
{
	public class ReadyToStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ReadyToStartRequest; }
		}
	}
}
