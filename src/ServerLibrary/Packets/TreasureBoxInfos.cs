/*
 * Struct holding the maximum number of open slots and the list of treasure boxes.
 */
namespace ServerLibrary.Packets
{
	public struct TreasureBoxInfos
	{
		public int _OpenSlotMaxCount;
		public TreasureBoxItem[] _TreasureBoxItems;
	}
}
