using Assets.Script.Engine;

namespace Assets.Script
{
	/// <summary>
	/// The elite raid: a party battle of CoopLogicScript whose combat type is the elite raid (its
	/// room number shown, its leaderboard and its HUD's raid block).
	/// </summary>
	public class EliteRaidLogicScript : CoopLogicScript
	{
		protected override CombatType GetCombatType()
		{
			return CombatType.EliteRaid;
		}
	}
}
