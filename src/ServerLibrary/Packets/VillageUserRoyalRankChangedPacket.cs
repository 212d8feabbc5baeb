/*
 * Tells of the new royal rank of the user with this NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserRoyalRankChangedPacket : IPacket
	{
		public NetID NetID;
		public int RoyalRank;

		public PacketID ID
		{
			get { return PacketID.VillageUserRoyalRankChanged; }
		}
	}
}
