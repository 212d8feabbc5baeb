/*
 * Request pairing a UserID with a ClassID, tagged PacketID.HallOfFameCheerRequest.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameCheerRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;
		public ClassID ClassID;

		public PacketID ID
		{
			get { return PacketID.HallOfFameCheerRequest; }
		}
	}
}
