/*
 * Request with no payload; its ID alone asks to revive in battle.
 */
namespace ServerLibrary.Packets
{
	public class BattleReviveRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.BattleReviveRequest; }
		}
	}
}
