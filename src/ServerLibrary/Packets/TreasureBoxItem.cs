/*
 * One treasure box: its sort number, item table ID, open slot index and remaining time as a long.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxItem
	{
		public int _SortNum;
		public int _ItemTableID;
		public int _OpenSlotIndex;
		public long _RemainTime;
	}
}
