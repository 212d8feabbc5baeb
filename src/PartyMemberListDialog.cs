using UnityEngine;

/// <summary>
/// The party's member list.
/// </summary>
public class PartyMemberListDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
