/// <summary>A set prefix and the equipment slots (EquipIndex values) of the worn items that carry it.</summary>
public class PrefixSet
{
	public int PrefixIndex;
	public int[] SameParts;

	public PrefixSet(int prefixIndex, int[] sameParts)
	{
		PrefixIndex = prefixIndex;
		SameParts = sameParts;
	}
}
