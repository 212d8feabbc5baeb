/*
 * Request with no payload; its ID alone asks to start the async battle.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.AsyncBattleStartRequest; }
		}
	}
}
