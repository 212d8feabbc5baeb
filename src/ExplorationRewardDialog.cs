using UnityEngine;

/// <summary>
/// The rewards of an exploration.
/// </summary>
public class ExplorationRewardDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
