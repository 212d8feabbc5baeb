using ServerLibrary.Packets;

/// <summary>A material a making takes: the stack item and how many.</summary>
public class ProduceMaterialData
{
	public StackItemTableID StackItemId;
	public int NeedCount;

	public ProduceMaterialData(StackItemTableID stackItemId, int needCount)
	{
		StackItemId = stackItemId;
		NeedCount = needCount;
	}
}
