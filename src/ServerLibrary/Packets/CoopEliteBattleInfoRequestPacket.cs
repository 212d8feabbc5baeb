/*
 * Request with no fields, identified only by PacketID.CoopEliteBattleInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleInfoRequest; }
		}
	}
}
