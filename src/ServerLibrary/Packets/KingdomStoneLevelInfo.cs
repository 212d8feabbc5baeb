/*
 * Value-type pair of a stone ID and its level, without experience.
 */
namespace ServerLibrary.Packets
{
	public struct KingdomStoneLevelInfo
	{
		public int KingdomStoneID;
		public ItemLevel Level;
	}
}
