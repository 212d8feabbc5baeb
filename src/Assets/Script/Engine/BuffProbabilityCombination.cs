/*
 * Names five ways to combine buff probabilities, such as max, sum or average.
 */
namespace Assets.Script.Engine
{
	public enum BuffProbabilityCombination
	{
		OnlySame,
		Max,
		Min,
		Sum,
		Avg
	}
}
