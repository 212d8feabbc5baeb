/*
 * Plays m_audioID at the SFX volume when the configured trigger fires and stops it with a
 * fadeoutSecs fade when untrigger fires. Only OnEnable, OnDisable and OnClick act on the triggers,
 * and untrigger defaults to Custom.
 */
using UnityEngine;
using Assets.Script.Engine;

public class BootingSceneUIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	public string m_audioID;
	public Trigger trigger;
	public Trigger untrigger = Trigger.Custom;
	public float fadeoutSecs;

	private AudioObject m_audio;

	void OnEnable()
	{
		if (trigger == Trigger.OnEnable)
		{
			Play();
		}
		if (untrigger == Trigger.OnEnable)
		{
			Stop();
		}
	}

	void OnDisable()
	{
		if (trigger == Trigger.OnDisable)
		{
			Play();
		}
		if (untrigger == Trigger.OnDisable)
		{
			Stop();
		}
	}

	void OnHover(bool isOver)
	{
	}

	void OnPress(bool isPressed)
	{
	}

	void OnClick()
	{
		UIButton btn = GetComponent<UIButton>();
		UIToggle toggle = GetComponent<UIToggle>();
		
		// A click plays the sound through an enabled UIButton that is also isEnabled; otherwise an
		// enabled UIToggle plays it. A disabled button falls through to the toggle check.
		if (btn != null && btn.enabled && btn.isEnabled)
		{
			Play();
		}
		else if(toggle != null && toggle.enabled)
		{
			Play();	
		}
	}

	void OnSelect(bool isSelected)
	{
	}

	public void Play()
	{
		if (m_audioID == string.Empty)
		{
			return;
		}

		m_audio = AudioController.Play(m_audioID, Options.SfxVolume);
	}

	public void Stop()
	{
		if (m_audio != null)
			m_audio.Stop(fadeoutSecs);
		// Clears the reference, so a second Stop does nothing.
		m_audio = null;
	}
}
