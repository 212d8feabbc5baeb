using UnityEngine;

/// <summary>
/// The dispatch (expedition) menu.
/// </summary>
public class DispatchDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
