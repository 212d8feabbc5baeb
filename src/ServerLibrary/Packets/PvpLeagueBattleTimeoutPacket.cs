/*
 * Carries both sides' HP values for a PvP league battle timeout.
 */
namespace ServerLibrary.Packets
{
	public class PvpLeagueBattleTimeoutPacket : IPacket
	{
		public int MyHP;
		public int OtherHP;

		public PvpLeagueBattleTimeoutPacket(int myHP, int otherHP)
		{
			MyHP = myHP;
			OtherHP = otherHP;
		}

		/// <summary>
		/// Keeps parameterless construction available, which the two-int constructor would
		/// otherwise remove, and leaves both HP values at 0.
		/// </summary>
		public PvpLeagueBattleTimeoutPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.PvpLeagueBattleTimeout; }
		}
	}
}
