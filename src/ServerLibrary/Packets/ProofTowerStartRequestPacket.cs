/*
 * Start request with a map ID and a bless flag array.
 */
namespace ServerLibrary.Packets
{
	public class ProofTowerStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public bool[] UsingBless;

		public PacketID ID
		{
			get { return PacketID.ProofTowerStartRequest; }
		}
	}
}
