using UnityEngine;

/// <summary>
/// Picks the difficulty of an exploration.
/// </summary>
public class ExplorationDifficultChoicePopup : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
