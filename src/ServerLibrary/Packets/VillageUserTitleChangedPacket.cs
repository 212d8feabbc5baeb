/*
 * Tells of the new title table ID of the user with this NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserTitleChangedPacket : IPacket
	{
		public NetID NetID;
		public int TitleTableID;

		public PacketID ID
		{
			get { return PacketID.VillageUserTitleChanged; }
		}
	}
}
