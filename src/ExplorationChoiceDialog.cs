using UnityEngine;

/// <summary>
/// The exploration menu.
/// </summary>
public class ExplorationChoiceDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
