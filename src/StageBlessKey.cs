using Assets.Script.Engine;

/// <summary>
/// Which blessings a stage offers: its combat type and the stage's bless condition.
/// </summary>
public struct StageBlessKey
{
	public CombatType CombatType;
	public int BlessCondition;

	public StageBlessKey(CombatType combatType, int blessCondition)
	{
		CombatType = combatType;
		BlessCondition = blessCondition;
	}
}
