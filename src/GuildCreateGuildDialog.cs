using UnityEngine;

/// <summary>
/// The guild creation window.
/// </summary>
public class GuildCreateGuildDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
