/*
 * Carries only a TeamType, tagged PacketID.GuildBattleBuffZoneCancel, with no success check.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneCancelPacket : IPacket
	{
		public TeamType TeamType;

		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneCancel; }
		}
	}
}
