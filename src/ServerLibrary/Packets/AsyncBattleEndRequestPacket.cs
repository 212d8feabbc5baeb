/*
 * Request with no payload; its ID alone asks to end the async battle.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.AsyncBattleEndRequest; }
		}
	}
}
