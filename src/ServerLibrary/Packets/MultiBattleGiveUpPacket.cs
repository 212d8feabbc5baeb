/*
 * Give-up signal for a multi battle; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleGiveUpPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleGiveUp; }
		}
	}
}
