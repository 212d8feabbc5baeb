/*
 * Request with no fields, identified only by RankingDefenceModeInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class RankingDefenceModeInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RankingDefenceModeInfoRequest; }
		}
	}
}
