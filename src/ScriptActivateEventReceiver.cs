/*
 * Enables a target MonoBehaviour for a limited time after an "activate" event. A small state
 * machine runs Idle, then ActivateDelay (waits m_activeDelay, then enables m_script), then
 * DeActivateDelay (waits m_deActiveDelay, then disables it), then back to Idle, advanced by
 * Update.
 */
using Assets.Script.Engine;
using Object = System.Object;

public class ScriptActivateEventReceiver : AbstractTriggerEventReceiver
{
	private enum State
	{
		Idle,
		ActivateDelay,
		DeActivateDelay,
	}

	private State						m_state;
	private float						m_remainDelay;

	private const string ActivateEventName = "activate";
	public float m_activeDelay;
	public float m_deActiveDelay;
	public UnityEngine.MonoBehaviour m_script;

	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, UnityEngine.GameObject trigger, int eventIndex)
	{
		// A new activate event in either delay phase restarts the cycle from the full activation
		// delay.
		if (eventIndex == 0)
		{
			m_state = State.ActivateDelay;
			m_remainDelay = m_activeDelay;
		}
	}

	protected override string[] GetEventNames()
	{
        return new[] {
			ActivateEventName, // 0
		};
	}

	#endregion

	private void Update()
	{
		if( m_state == State.Idle)
		{
			return;
		}

		// The remaining time is clamped at zero, so with m_activeDelay 0 the script is enabled on
		// the first Update after the event, and with m_deActiveDelay 0 it is disabled one Update
		// later.
		m_remainDelay = UnityEngine.Mathf.Max(m_remainDelay - Engine.Instance.DeltaTime, 0.0f);
		if (m_remainDelay > 0.0f)
		{
			return;
		}
		switch ( m_state )	{
			case State.ActivateDelay:
				m_remainDelay = m_deActiveDelay;
				m_state = State.DeActivateDelay;
				m_script.enabled = true;
				break;
			case State.DeActivateDelay:
				m_state = State.Idle;
				m_script.enabled = false;
				break;
		}
	}
}
