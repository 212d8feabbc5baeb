/*
 * Reply with a success flag and a CreatureInfo for an async battle.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleConfirmPacket : IPacket
	{
		public bool Success;
		public CreatureInfo CreatureInfo;

		public PacketID ID
		{
			get { return PacketID.AsyncBattleConfirm; }
		}
	}
}
