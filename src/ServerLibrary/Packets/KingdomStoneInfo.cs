/*
 * Plain record holding one stone's ID, level and experience, in the form
 * KingdomStoneInfoConfirmPacket lists them.
 */
namespace ServerLibrary.Packets
{
	public class KingdomStoneInfo
	{
		public int KingdomStoneID;
		public ItemLevel ItemLevel;
		public ItemExp ItemExp;
	}
}
