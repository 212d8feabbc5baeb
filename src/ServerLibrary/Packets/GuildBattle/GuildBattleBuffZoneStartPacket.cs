/*
 * Carries only a TeamType, tagged PacketID.GuildBattleBuffZoneStart, with no success check.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneStartPacket : IPacket
	{
		public TeamType TeamType;

		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneStart; }
		}
	}
}
