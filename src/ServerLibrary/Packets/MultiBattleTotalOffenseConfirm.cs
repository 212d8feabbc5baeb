/*
 * Carries a bare Success flag, with no IsSuccess or MessageIndex, unlike the ISuccessCheckPacket
 * confirms.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleTotalOffenseConfirm : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.MultiBattleTotalOffenseConfirm; }
		}
	}
}
