/*
 * Request pairing a UserID with a GuildMemberGrade, tagged PacketID.GuildGradeChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildGradeChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;
		public GuildMemberGrade GuildMemberGrade;

		public PacketID ID
		{
			get { return PacketID.GuildGradeChangeRequest; }
		}
	}
}
