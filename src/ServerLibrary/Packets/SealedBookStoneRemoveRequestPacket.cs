/*
 * Requests that stones be removed from the book TargetBookID at every socket position listed in
 * RemovePoss.
 */
namespace ServerLibrary.Packets
{
	public class SealedBookStoneRemoveRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TargetBookID;
		public int[] RemovePoss;

		public PacketID ID
		{
			get { return PacketID.SealedBookStoneRemoveRequest; }
		}
	}
}
