/*
 * Carries one NetID, tagged PacketID.GuildBattleBuffZoneLeave.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleBuffZoneLeavePacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.GuildBattleBuffZoneLeave; }
		}
	}
}
