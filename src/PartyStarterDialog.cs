using UnityEngine;

/// <summary>
/// The party menu.
/// </summary>
public class PartyStarterDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
