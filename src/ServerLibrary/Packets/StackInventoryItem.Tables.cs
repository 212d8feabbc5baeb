namespace ServerLibrary.Packets
{
	/// <summary>
	/// Lookups in the stack item table.
	/// </summary>
	public partial class StackInventoryItem
	{
		public StackItemInfo Info { get { return StackItemTable.GetInfo(StackItemTableID); } }
	}
}
