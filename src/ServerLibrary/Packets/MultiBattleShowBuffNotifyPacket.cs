/*
 * Buff visibility notice naming the buff, whether it is Shown, and the taker's NetID.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleShowBuffNotifyPacket : IPacket
	{
		public NetID BuffNetID;
		public bool Shown;
		public NetID TakerNetID;

		public PacketID ID
		{
			get { return PacketID.MultiBattleShowBuffNotify; }
		}
	}
}
