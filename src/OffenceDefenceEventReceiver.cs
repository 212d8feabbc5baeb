/*
 * Applies flat Offence and Defence bonuses to the player's total stats while they are active. Each
 * bonus is added through a handle whose Dispose removes it again, and the two handles are the only
 * record of what is applied.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

public class OffenceDefenceEventReceiver : AbstractTriggerEventReceiver
{

	// OffenceDefenceフィールドの加算値
	public int m_addtionalOffence;
	public int m_addtionalDefence;

	private IAttachValueHandle m_addtionalOffenceHandle;
	private IAttachValueHandle m_addtionalDefenceHandle;

	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		switch (eventIndex)
		{
			case 0:	// OffenceとDefenceを加算する
				// A second "Adjust value" before nullify replaces the earlier bonuses.
				if(m_addtionalOffenceHandle != null ) {
					m_addtionalOffenceHandle.Dispose();
				}
				if(m_addtionalDefenceHandle != null ) {
					m_addtionalDefenceHandle.Dispose();
				}
				// The amounts are read at this moment, so editing m_addtionalOffence or
				// m_addtionalDefence afterwards has no effect until the next Adjust.
				m_addtionalOffenceHandle = Engine.Instance.Player.Stat.TotalOffence.AddIntAppend(m_addtionalOffence);
				m_addtionalDefenceHandle = Engine.Instance.Player.Stat.TotalDefence.AddIntAppend(m_addtionalDefence);
				break;
			case 1:	// 加算したOffenceとDefenceを実効値から消去する
				// The handles are cleared to null, so a second Nullify does nothing and a later
				// Adjust does not dispose the same handle again.
				if(m_addtionalOffenceHandle != null ) {
					m_addtionalOffenceHandle.Dispose();
					m_addtionalOffenceHandle = null;
				}

				if(m_addtionalDefenceHandle != null ) {
					m_addtionalDefenceHandle.Dispose();
					m_addtionalDefenceHandle = null;
				}
				break;
		}
	}

	protected override string[] GetEventNames()
	{
        return new[] {
			"Adjust value", // 0
			"Nullify value", // 1
		};
	}

	#endregion
}
