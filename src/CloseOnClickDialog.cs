using UnityEngine;

/// <summary>
/// A dialog that any of its buttons fades out: the buttons send OnButtonClick.
/// </summary>
public class CloseOnClickDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
