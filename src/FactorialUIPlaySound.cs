using UnityEngine;

/// <summary>
/// Plays a sound when its button is clicked.
/// </summary>
public class FactorialUIPlaySound : MonoBehaviour
{
	public string m_audioID = "UI_Click";

	void OnClick()
	{
		if (!string.IsNullOrEmpty(m_audioID))
		{
			AudioController.Play(m_audioID, Options.SfxVolume);
		}
	}
}
