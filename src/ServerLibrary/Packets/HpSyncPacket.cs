/*
 * Carries a NetID with its previous and current HP, tagged PacketID.HpSync.
 */
namespace ServerLibrary.Packets
{
	public class HpSyncPacket : IPacket
	{
		public NetID NetID;
		public int PreviousHp;
		public int CurrentHp;

		public PacketID ID
		{
			get { return PacketID.HpSync; }
		}
	}
}
