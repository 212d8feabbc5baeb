/*
 * Tells of changed kingdom stone level infos for the user with this NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserKingdomStoneChangedPacket : IPacket
	{
		public NetID NetID;
		public KingdomStoneLevelInfo[] KingdomStoneLevelInfos;

		public PacketID ID
		{
			get { return PacketID.VillageUserKingdomStoneChanged; }
		}
	}
}
