using UnityEngine;

/// <summary>
/// The exploration window.
/// </summary>
public class ExplorationDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
