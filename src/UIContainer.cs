using System;
using UnityEngine;

/// <summary>
/// The UI root's container: the AttachComponent that opens the dialogs, plus the scene panels under
/// it. Each scene panel is a child object named after its SceneType; SceneChange shows one of them.
/// </summary>
public class UIContainer : AttachComponent
{
	public enum SceneType
	{
		SceneResourceLoading,
		SceneStart,
		ScenePVPResult,
	}

	public CreatureMarkContainer m_cretureMarkContainer;

	public SpeechBubbleContainers m_speechBubbleContainers;

	/// <summary>
	/// The HUD under this container, or null when none is shown.
	/// </summary>
	public HUDScene HudScene
	{
		get { return GetComponentInChildren<HUDScene>(); }
	}

	/// <summary>
	/// Null outside combat.
	/// </summary>
	public CombatHUDScene CombatHUDScene
	{
		get { return GetComponentInChildren<CombatHUDScene>(); }
	}

	/// <summary>
	/// Shows the scene panel of that type and hides the other scene panels.
	/// </summary>
	public void SceneChange(SceneType sceneType)
	{
		ShowScene(sceneType);
	}

	/// <summary>
	/// Hides every scene panel.
	/// </summary>
	public void ClearScene()
	{
		ShowScene(null);
	}

	void ShowScene(SceneType? shown)
	{
		foreach (SceneType type in Enum.GetValues(typeof(SceneType)))
		{
			Transform scene = transform.Find(type.ToString());
			if (scene != null)
			{
				scene.gameObject.SetActive(type == shown);
			}
		}
	}

	public CreatureMarkContainer GetCretureMarkContainer()
	{
		return m_cretureMarkContainer;
	}

	public SpeechBubbleContainers GetSpeechBubbleContainers()
	{
		return m_speechBubbleContainers;
	}
}
