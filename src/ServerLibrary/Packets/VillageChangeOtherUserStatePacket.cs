/*
 * Tells of another user's new village state, map and match room, keyed by NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageChangeOtherUserStatePacket : IPacket
	{
		public NetID NetID;
		public VillageUserState State;
		public MapID MapID;
		public int MatchRoomID;

		public PacketID ID
		{
			get { return PacketID.VillageChangeOtherUserState; }
		}
	}
}
