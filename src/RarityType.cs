using Assets.Script.Engine;

/// <summary>The rarity names of the grades (normal, magic, rare, epic).</summary>
public static class RarityType
{
	public const GradeType Ep = GradeType.A;
}
