using UnityEngine;

/// <summary>
/// Explains the guild's rewards.
/// </summary>
public class GuildRewardsInfoDialog : DialogComponent
{
	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
