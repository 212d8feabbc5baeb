using UnityEngine;

/// <summary>
/// Picks the level of an elite boss from the world map.
/// </summary>
public class EliteBossLevelChoiceDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
