/*
 * Reasons an item is obtained, such as disassembly, purchase or reward.
 */
namespace Assets.Script.Engine
{
	public enum GetItemCause
	{
		Dissassemble,
		DissassemblePet,
		Buy,
		Reward,
		UpgradeSuccess,
		RuneUpgrade,
		RuneChange
	}
}
