using UnityEngine;

/// <summary>
/// The pet inventory.
/// </summary>
public class PetInventoryDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
