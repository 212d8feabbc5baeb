/*
 * Partial class pairing a stack item ID with its count. The parameterless constructor leaves both
 * at their default values.
 */
namespace ServerLibrary.Packets
{
	public partial class StackInventoryItem
	{
		public StackItemTableID StackItemTableID;
		public int Count;

		public StackInventoryItem(StackItemTableID stackItemTableID, int count)
		{
			StackItemTableID = stackItemTableID;
			Count = count;
		}

		public StackInventoryItem()
		{
		}
	}
}
