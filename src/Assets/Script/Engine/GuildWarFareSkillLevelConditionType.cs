/*
 * Guild warfare skill conditions for tank and gate stats; Count equals the six before it.
 */
namespace Assets.Script.Engine
{
	public enum GuildWarFareSkillLevelConditionType
	{
		TankAttack,
		TankDefense,
		TankHP,
		TankSpeed,
		GateHP,
		GateDefense,
		Count
	}
}
