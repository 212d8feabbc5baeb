/*
 * Declares no fields; ID always returns PacketID.MultiGuildBattleStart.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class MultiGuildBattleStartPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiGuildBattleStart; }
		}
	}
}
