using UnityEngine;

/// <summary>
/// The list of parties open to join.
/// </summary>
public class PartySearchListDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
