/*
 * Request with no fields; its PacketID alone identifies it to the receiver.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleMapIDRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleMapIDRequest; }
		}
	}
}
