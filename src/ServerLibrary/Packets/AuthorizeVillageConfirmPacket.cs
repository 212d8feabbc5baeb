/*
 * Reply to village authorization with a success flag and the assigned net id.
 */
namespace ServerLibrary.Packets
{
	public class AuthorizeVillageConfirmPacket : IPacket
	{
		public bool Success;
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.AuthorizeVillageConfirm; }
		}
	}
}
