using UnityEngine;

/// <summary>
/// Asks which friend to take along; closes on any button.
/// </summary>
public class FriendChoiceDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
