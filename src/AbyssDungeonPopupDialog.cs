using UnityEngine;

/// <summary>
/// Explains the abyss dungeon.
/// </summary>
public class AbyssDungeonPopupDialog : DialogComponent
{
	public void SetData()
	{
		gameObject.SetActive(true);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
