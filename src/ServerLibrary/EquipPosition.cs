namespace ServerLibrary
{
	/// <summary>
	/// The server's equip slot numbering. None is the slot of an item that is not equipped; cast to
	/// EquipIndex it is EquipIndex.None.
	/// </summary>
	public enum EquipPosition : sbyte
	{
		None = 20,
	}
}
