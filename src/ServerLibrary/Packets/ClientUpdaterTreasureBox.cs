/*
 * Treasure box changes in three lists: boxes added, int ids deleted and boxes updated.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterTreasureBox
	{
		public TreasureBoxItem[] _AddItem;
		public int[] _DeleteItem;
		public TreasureBoxItem[] _UpdateItem;
	}
}
