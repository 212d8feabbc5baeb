using UnityEngine;

/// <summary>
/// The map of the quest regions.
/// </summary>
public class QuestMapDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
