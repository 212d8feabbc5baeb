/*
 * Requests a search for users with the given Name.
 */
namespace ServerLibrary.Packets
{
	public class SearchUserNameRequestPacket : AbstractRequestPacket, IPacket
	{
		public string Name;

		public PacketID ID
		{
			get { return PacketID.SearchUserNameRequest; }
		}
	}
}
