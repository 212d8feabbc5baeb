/*
 * Tells of the new level of the user with this NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserLevelChangedPacket : IPacket
	{
		public NetID NetID;
		public Level Level;

		public PacketID ID
		{
			get { return PacketID.VillageUserLevelChanged; }
		}
	}
}
