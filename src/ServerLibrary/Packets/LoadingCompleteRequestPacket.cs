/*
 * Empty request tagged LoadingCompleteRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets
{
	public class LoadingCompleteRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.LoadingCompleteRequest; }
		}
	}
}
