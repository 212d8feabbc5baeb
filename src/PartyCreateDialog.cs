using UnityEngine;

/// <summary>
/// The party creation window.
/// </summary>
public class PartyCreateDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
