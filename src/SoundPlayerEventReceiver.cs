/*
 * Plays a one-off positional sound effect at this object's position on "play", and stops it with a
 * fade on "stop". m_audioID selects the effect, and the volume is Options.SfxVolume at creation
 * time.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Effect;
using UnityEngine;

public class SoundPlayerEventReceiver : AbstractTriggerEventReceiver
{
	private const string PlayEventName = "play";
	private const string StopEventName = "stop";

	public string m_audioID;
	public float m_stopFadeoutTime;

	/// <summary>
	/// Holds only the most recently created sound, so "stop" affects only that one. An empty
	/// m_audioID leaves the previous reference in place.
	/// </summary>
	AudioObject m_playedAudioObject;
	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		if (EventNames[eventIndex] == PlayEventName)
		{
			PlaySound();
		}
		else if (EventNames[eventIndex] == StopEventName)
		{
			StopSound();
		}
	}

	private void PlaySound()
	{
		if (!string.IsNullOrEmpty(m_audioID))
		{
			// A second play before a stop overwrites this reference.
			m_playedAudioObject = EffectCreator.CreateStandAloneAudio(m_audioID, transform.position, Options.SfxVolume);
		}
	}

	private void StopSound()
	{
		if (m_playedAudioObject != null)
		{
			m_playedAudioObject.Stop(m_stopFadeoutTime);
			// Cleared after stopping, so a repeated stop does nothing.
			m_playedAudioObject = null;
		}
	}

	protected override string[] GetEventNames()
	{
        return new[] {
			PlayEventName, // 0
			StopEventName // 1
		};
	}

	#endregion
}
