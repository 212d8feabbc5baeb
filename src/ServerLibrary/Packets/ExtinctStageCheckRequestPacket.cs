/*
 * Request with no fields, identified only by PacketID.ExtinctStageCheckRequest.
 */
namespace ServerLibrary.Packets
{
	public class ExtinctStageCheckRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ExtinctStageCheckRequest; }
		}
	}
}
