/*
 * Request with no fields; only its type and PacketID tell the receiver what is asked.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleFriendScoreRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleFriendScoreRequest; }
		}
	}
}
