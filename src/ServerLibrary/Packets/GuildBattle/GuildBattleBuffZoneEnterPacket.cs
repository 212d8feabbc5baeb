/*
 * Carries one NetID, tagged PacketID.GuildBattleBuffZoneEnter.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneEnterPacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneEnter; }
		}
	}
}
