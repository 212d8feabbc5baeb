/*
 * Plays the boss-clear audio on a "play" event, unless finish music has already been played. The
 * current music is stopped first. The two clips configured in the data manager are then each
 * started only when their ID is non-empty.
 */
using Assets.Script.Engine;

public class PlayClearMusicEventReceiver : AbstractTriggerEventReceiver
{
	private const string PlayEventName = "play";

	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, UnityEngine.GameObject trigger, int eventIndex)
	{
		if (EventNames[eventIndex] == PlayEventName)
		{
			Play();
		}
	}

	private void Play()
	{
		if (Engine.Instance.FinishMusicPlayed)
		{
			return;
		}

		Engine.Instance.StopMusic(-1f);

		if (!string.IsNullOrEmpty(Engine.Instance.DataManager.m_bossClearSound1))
		{
			// The first clip goes through AudioController as a normal sound, while the second goes
			// to PlayFinishMusic.
			AudioController.Play(Engine.Instance.DataManager.m_bossClearSound1);
		}
		if (!string.IsNullOrEmpty(Engine.Instance.DataManager.m_bossClearSound2))
		{
			Engine.Instance.PlayFinishMusic(Engine.Instance.DataManager.m_bossClearSound2);
		}
	}

	protected override string[] GetEventNames()
	{
        return new[] {
			PlayEventName, // 0
		};
	}

	#endregion
}
