namespace Assets.Script.Engine
{
	/// <summary>
	/// The stack item categories of the sealed book stones, one per socket type, on the same
	/// numbers as StackItemType.Stone01 to Stone07 so the two can be subtracted.
	/// </summary>
	public enum ItemStackCat
	{
		Sealdbook_Stone1 = (int)StackItemType.Stone01,
		Sealdbook_Stone2 = (int)StackItemType.Stone02,
		Sealdbook_Stone3 = (int)StackItemType.Stone03,
		Sealdbook_Stone4 = (int)StackItemType.Stone04,
		Sealdbook_Stone5 = (int)StackItemType.Stone05,
		Sealdbook_Stone6 = (int)StackItemType.Stone06,
		Sealdbook_Stone7 = (int)StackItemType.Stone07,
	}
}
