/*
 * Evolution request naming two pets by integer ID.
 */
namespace ServerLibrary.Packets
{
	public class PetEvolveRequestPacket : AbstractRequestPacket, IPacket
	{
		public int PetID1;
		public int PetID2;

		public PacketID ID
		{
			get { return PacketID.PetEvolveRequest; }
		}
	}
}
