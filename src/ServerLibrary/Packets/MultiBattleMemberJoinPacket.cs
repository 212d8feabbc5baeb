/*
 * Notice that another member joined, with their creature info, ranking, win streak and league
 * class.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleMemberJoinPacket : IPacket
	{
		public CreatureInfo OtherMember;
		public int OtherRanking;
		public int OtherSuccessiveWin;
		public int OtherLeagueClass;

		public PacketID ID
		{
			get { return PacketID.MultiBattleMemberJoin; }
		}
	}
}
