/*
 * Request with no fields, identified only by ReturnToCreatureSelectRequest.
 */
namespace ServerLibrary.Packets
{
	public class ReturnToCreatureSelectRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ReturnToCreatureSelectRequest; }
		}
	}
}
