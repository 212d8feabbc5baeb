using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Plays the voices: the player's class voice at set points of the UI, and the creatures' speech
/// voices, where a voice does not cut off a more important one that is playing.
/// </summary>
public class UIVoiceManager : MonoBehaviour
{
	public static UIVoiceManager Instance { get; private set; }

	/// <summary>
	/// Audio ID of a class voice: {0} is the class ID, {1} the voice point.
	/// </summary>
	[SerializeField]
	string m_voiceIDFormat = "Voice_{0}_{1}";

	AudioObject m_speechVoice;
	int m_speechImportance;

	void Awake()
	{
		Instance = this;
	}

	public void PlayVoice(PlayVoicePoint point)
	{
		AudioController.Play(string.Format(m_voiceIDFormat, Engine.Instance.Player.ClassID, point), Options.SfxVolume);
	}

	/// <summary>
	/// Plays the voice at that creature, unless a voice of higher importance is still playing.
	/// </summary>
	public void PlaySpeechVoice(Transform speaker, string audioID, int importance)
	{
		if (m_speechVoice != null && m_speechVoice.IsPlaying())
		{
			if (importance < m_speechImportance)
			{
				return;
			}
			m_speechVoice.Stop();
		}

		m_speechVoice = AudioController.Play(audioID, speaker, Options.SfxVolume, 0f, 0f);
		m_speechImportance = importance;
	}
}
