/*
 * Turns a "rescued" event into a rescue on the creature attached to the same GameObject. When
 * m_completed is set, it also counts the rescue in the combat recorder and marks the rescue as
 * complete.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

public class RescuedEventReceiverScript : AbstractTriggerEventReceiver
{
	private const string RescuredEventName = "rescued";

	public bool m_completed = false;

	protected override string[] GetEventNames()
	{
        return new []{
			RescuredEventName
		};
	}

	protected override void AwakeImpl()
	{

	}


	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		if (EventNames[eventIndex] == RescuredEventName)
		{
			Rescued();
		}
	}

	private void Rescued()
	{
		CreatureScript creatureScript = gameObject.GetComponent<CreatureScript>();
		if (Util.IsNull(creatureScript))
		{
			Util.EditorLogError("RescuedEventReceiverScript : Creature Script is Null");
			return;
		}
		creatureScript.SetRescued();

		if (m_completed)
		{
			// There is no guard against repeats, so two events with m_completed set move both
			// counters by 2.
			Engine.Instance.CombatRecorder.RemainHostageCount--;
			Engine.Instance.CombatRecorder.RescuedHostageCount++;
			creatureScript.RescueCompleted = true;		// 救助完了判定
		}
	}
}
