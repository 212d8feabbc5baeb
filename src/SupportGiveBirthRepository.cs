using Assets.Script.Engine;

/// <summary>The summons of the player's support skill that are active now (null: none).</summary>
public class SupportGiveBirthRepository
{
	public GiveBirthScript ActivatedSet { get; private set; }

	public void Activate(GiveBirthScript set)
	{
		ActivatedSet = set;
	}
}
