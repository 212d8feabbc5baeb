using UnityEngine;

/// <summary>
/// The party's menu bar.
/// </summary>
public class PartyMenuBarDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
