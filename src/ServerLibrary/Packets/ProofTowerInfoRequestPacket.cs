/*
 * Request with no fields, identified only by ProofTowerInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class ProofTowerInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ProofTowerInfoRequest; }
		}
	}
}
