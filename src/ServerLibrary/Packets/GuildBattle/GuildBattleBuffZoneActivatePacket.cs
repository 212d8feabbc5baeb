/*
 * Declares no fields; ID always returns PacketID.GuildBattleBuffZoneActivate.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneActivatePacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneActivate; }
		}
	}
}
