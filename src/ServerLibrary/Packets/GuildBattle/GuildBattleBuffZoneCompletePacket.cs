/*
 * Carries only a TeamType, tagged PacketID.GuildBattleBuffZoneComplete, with no success check.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneCompletePacket : IPacket
	{
		public TeamType TeamType;

		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneComplete; }
		}
	}
}
