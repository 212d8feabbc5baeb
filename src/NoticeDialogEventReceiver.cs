/*
 * Shows configured notice texts from the dialog table in one of five presentation styles, chosen
 * by m_noticeDialogType. Three events drive it: create shows the entry at the current index, kill
 * closes a notice, and next moves the index forward. Only the Type3 storytelling dialog uses the
 * click sockets, which are also exposed for listing and cleaning.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;

public class NoticeDialogEventReceiver : AbstractTriggerEventReceiver, IEventReceiverContainer
{
	public int[] m_dialogTableID;
	public float m_time = 0.5f;

	[When("m_noticeDialogType", 2)]
	public EventReceiveSocket[] m_eventReceiveSockets = new EventReceiveSocket[0];
	[When("m_noticeDialogType", 2)]
	public float m_buttonActivateTime;
	[When("m_noticeDialogType", 2)]
	public int m_infoStrDialogTableID;
	[When("m_noticeDialogType", 4)]
	public float m_interpolationTime;
	public float m_type3Delay;
	public NoticeDialogType m_noticeDialogType;

	/// <summary>
	/// Read by Create Notice and advanced only by Next Dialog. With IDs {10, 20}: create shows 10,
	/// next, create shows 20, next, and any later create shows nothing.
	/// </summary>
	private int m_index;

	#region IEventReceiverContainer Members

	public virtual IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays
	{
		get
		{
			// The socket array is yielded as-is under a single fixed name.
			yield return new KeyValuePair<string, EventReceiveSocket[]>("Type3 ClickEvent", m_eventReceiveSockets);
		}
	}

	public void EventReceiverSocketsCleaning()
	{
		m_eventReceiveSockets = EventReceiverSocketsCleaner.Cleaning(m_eventReceiveSockets);
	}

	#endregion

	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		// Activated is inherited state; while it is false, all three events are ignored, including
		// Next Dialog.
		if (!Activated)
		{
			return;
		}

		UIContainer UICont = Engine.Instance.UIContainer;
		switch (eventIndex)
		{
			case 0:
				if(m_dialogTableID.Length <= m_index)
				{
					return;
				}

				string notice = DialogTable.Get(m_dialogTableID[m_index]).Desc;

				switch (m_noticeDialogType)
				{
					case NoticeDialogType.Type1:
						// Type1 and Type3 use m_time, while Type4 uses its own fixed timings and
						// ignores m_time.
						UICont.CreateNotice(true, notice, null, string.Empty, NoticeWindow.CloseType.Timer, m_time);
						break;
					case NoticeDialogType.Type2:
						Engine.Instance.ChatManager.OnNoticeMessage(notice);
						break;
					case NoticeDialogType.Type3:
						// The button label text is looked up on every create from
						// m_infoStrDialogTableID.
						UICont.CreateStorytellingDialog(notice, m_time, m_type3Delay, m_buttonActivateTime, DialogTable.Get(m_infoStrDialogTableID).Desc, m_eventReceiveSockets);
						break;
					case NoticeDialogType.Type4:
						UICont.CreateIngameNotice(true, notice, null, string.Empty, NoticeWindow.CloseType.Timer,1.5f,false,1f);
						break;
					case NoticeDialogType.Type5:
						UICont.CombatHUDScene.ShowGetGoldNoticeLabel(notice, m_interpolationTime);
						break;
				}

				break;
			case 1:
				// This compares the enum's underlying value, so Kill Notice only acts when that
				// value is 0.
				if ((int)m_noticeDialogType == 0) Engine.Instance.UIContainer.KillNotice();
				break;
			case 2:
				m_index++;	//ダイアログを次に進める
				break;
		}
	}

	protected override string[] GetEventNames()
	{
        return new[] {
			"Create Notice", // 0
			"Kill Notice", // 1
			"Next Dialog", // 2
		};
	}

	#endregion
}
