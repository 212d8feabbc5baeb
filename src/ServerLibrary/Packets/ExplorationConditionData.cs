/*
 * Value type holding a condition ID together with its value and state integers.
 */
namespace ServerLibrary.Packets
{
	public struct ExplorationConditionData
	{
		public int ConditionID;
		public int ExplorationConditionValue;
		public int ExplorationConditionState;
	}
}
