/*
 * Plays a scripted sequence of narrative dialogs when a "start" event arrives, after an optional
 * countdown. Each configured Element supplies a dialog-table entry, NPC portraits, timing and
 * audio, and each of these can vary with the player's class ID. TriggerActivate only arms the
 * chain, Update counts delayTime down, and NarrativeDialog then builds one NarrativeContents per
 * element and passes the whole array, with optional battle-halt and no-damage lock handles, to the
 * UI container. Every element has its own end-event sockets, fired through a matching
 * ElementEndEvent that is prebuilt in AwakeImpl, and the same socket arrays are exposed through
 * IEventReceiverContainer for listing and cleaning.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

public class NarrativeDialogEventReceiver : AbstractTriggerEventReceiver, IEventReceiverContainer
{
	#region Progress

	public enum SerifPosition
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	/// <summary>
	/// One dialog step in the sequence; the Pc1..Pc6 fields are read only when
	/// m_variateForPCClassID is set.
	/// </summary>
	[Serializable]
	public class Element
	{
		public string m_npcURL = string.Empty;
		public bool m_isActiveNpcURL = true;
		public SerifPosition m_npcPos;
		public float m_lifeTime = 3.0f;
		public float m_buttonActiveTime;
		public bool m_canSkip;
		public EventReceiveSocket[] m_endEvents = new EventReceiveSocket[0];
		public int m_dialogTableID;
		public float m_audioDelayTime;
		public string m_audioId = string.Empty;
		public bool m_addNpc;
		[When("m_addNpc", true)]
		public string m_npcUrl1;
		[When("m_addNpc", true)]
		public bool m_isActiveNpcURL1;
		[When("m_addNpc", true)]
		public string m_npcUrl2;
		[When("m_addNpc", true)]
		public bool m_isActiveNpcURL2;
		[When("m_addNpc", true)]
		public string m_npcName1 = string.Empty;
		[When("m_addNpc", true)]
		public SerifPosition m_npc1Pos = SerifPosition.CENTER;
		[When("m_addNpc", true)]
		public string m_npcName2 = string.Empty;
		[When("m_addNpc", true)]
		public SerifPosition m_npc2Pos = SerifPosition.RIGHT;
		public bool m_variateForPCClassID;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc1;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc2;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc3;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc4;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc5;
		[When("m_variateForPCClassID", true)]
		public int m_dialogTableIDPc6;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc1;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc2;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc3;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc4;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc5;
		[When("m_variateForPCClassID", true)]
		public string m_npcURLPc6;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc1;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc2;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc3;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc4;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc5;
		[When("m_variateForPCClassID", true)]
		public string m_dialogAudioIdPc6;
		/// <summary>
		/// Class IDs 0 to 5 map onto the Pc1 to Pc6 fields, so with PCClassID 2 this returns
		/// m_dialogTableIDPc3; any other ID throws rather than falling back to m_dialogTableID.
		/// GetDialogAudioID and GetNpcUrl follow the same mapping.
		/// </summary>
		public int GetDialogTableID()
		{
			if (m_variateForPCClassID)
			{
				switch (Engine.Instance.PCClassID)
				{
					case 0:
						return m_dialogTableIDPc1;
					case 1:
						return m_dialogTableIDPc2;
					case 2:
						return m_dialogTableIDPc3;
					case 3:
						return m_dialogTableIDPc4;
					case 4:
						return m_dialogTableIDPc5;
					case 5:
						return m_dialogTableIDPc6;
				}
				throw new ArgumentOutOfRangeException("PC Class ID Not Found for : " + Engine.Instance.PCClassID);
			}
			return m_dialogTableID;
		}

		public string GetDialogAudioID()
		{
			if (m_variateForPCClassID)
			{
				switch (Engine.Instance.PCClassID)
				{
					case 0:
						return m_dialogAudioIdPc1;
					case 1:
						return m_dialogAudioIdPc2;
					case 2:
						return m_dialogAudioIdPc3;
					case 3:
						return m_dialogAudioIdPc4;
					case 4:
						return m_dialogAudioIdPc5;
					case 5:
						return m_dialogAudioIdPc6;
				}
				throw new ArgumentOutOfRangeException("PC Class ID Not Found for : " + Engine.Instance.PCClassID);
			}
			return m_audioId;
		}

		public string GetNpcUrl()
		{
			if (m_variateForPCClassID)
			{
				switch (Engine.Instance.PCClassID)
				{
					case 0:
						return m_npcURLPc1;
					case 1:
						return m_npcURLPc2;
					case 2:
						return m_npcURLPc3;
					case 3:
						return m_npcURLPc4;
					case 4:
						return m_npcURLPc5;
					case 5:
						return m_npcURLPc6;
				}
				throw new ArgumentOutOfRangeException("PC Class ID Not Found for : " + Engine.Instance.PCClassID);
			}
			return m_npcURL;
		}
	}

	/// <summary>
	/// Ties one element to the receiver's GameObject so that its OnEnd can be passed as a plain
	/// callback into NarrativeContents.
	/// </summary>
	private class ElementEndEvent
	{
		private readonly Element m_element;
		private readonly GameObject m_gameObject;

		public ElementEndEvent(Element element, GameObject gameObject)
		{
			m_element = element;
			m_gameObject = gameObject;
		}

		/// <summary>
		/// Fires the element's end sockets in array order, always naming the current player as the
		/// activator and this receiver's object as the trigger.
		/// </summary>
		public void OnEnd()
		{
			if (m_element.m_endEvents == null || m_element.m_endEvents.Length == 0)
			{
				return;
			}
			for (var i = 0; i < m_element.m_endEvents.Length; ++i)
			{
				m_element.m_endEvents[i].Activate(Engine.Instance.Player, m_gameObject);
			}
		}
	}
	#endregion

	private const string StartEventName = "start";
	/// <summary>
	/// Counted down in place by Update once the chain is armed; the dialog opens on the first frame
	/// that finds it at zero or below.
	/// </summary>
	public float delayTime; //ダイアログ表示までの待機時間

	public Element[] m_elements = new Element[0];
	public bool m_pause = false;
	public bool m_interfaceHide;

	public bool m_haltBattle;
	public bool m_noDamage;

	//Element数が可変しないため、生成時に確保して使いまわす
	private ElementEndEvent[] m_elementEndEvents;

	/// <summary>
	/// Set by the start event and cleared by Update just before the dialog is built, so the dialog
	/// is built once per start.
	/// </summary>
	private bool startChain;

	/// <summary>
	/// m_elementEndEvents is sized from m_elements here, so the elements array must keep its length
	/// after Awake or the index pairing in NarrativeDialog breaks.
	/// </summary>
	protected override void AwakeImpl()
	{
		m_elementEndEvents = new ElementEndEvent[m_elements.Length];
		for (var i = 0; i < m_elements.Length; ++i)
		{
			m_elementEndEvents[i] = new ElementEndEvent(m_elements[i], gameObject);
		}
	}

	private void Update()
	{
		if (!startChain)
		{
			return;
		}
		// With delayTime 1.0 and DeltaTime 0.4, it reads 0.6, then 0.2, then -0.2, and the dialog
		// opens on the fourth frame after the start.
		if (delayTime > 0.0f)
		{
			delayTime -= Engine.Instance.DeltaTime;
		}
		else
		{
			startChain = false;
			NarrativeDialog();
		}
	}

	/// <summary>
	/// This only arms the chain; the dialog itself is opened later by Update.
	/// </summary>
	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		if (EventNames[eventIndex] == StartEventName)
		{
			startChain = true;
		}
	}

	/// <summary>
	/// Returns before taking any lock when there are no elements or no UI container, so nothing has
	/// to be released on those paths.
	/// </summary>
	private void NarrativeDialog()
	{
		if (m_elements.Length == 0)
		{
			return;
		}
		//演出シーン実行中は、実行せずに捨てる
		if (Engine.Instance.UIContainer == null)
		{
			return;
		}

		// The lock handles are not released here; they go to createNarrativeDialog together with
		// the contents, and they stay null when the matching flag is off.
		Handle haltLock = null;
		Handle noDamageLock = null;
		if(m_haltBattle)
		{
			haltLock = Engine.Instance.BattleHalt.LockHalt();
			//演出シーンに移る場合はガード判定を外す
			if( Engine.Instance.Player.IsGuarding )
			{
				Engine.Instance.Player.GuardEnd( false );
			}
		}
		if(m_noDamage)
		{
			noDamageLock = Engine.Instance.NoDamage.LockHalt();
		}


		// Elements keep their order, and element i is paired with m_elementEndEvents[i] so that
		// its end events fire when that dialog ends. m_interfaceHide comes from the receiver and
		// applies to every element alike.
		var narrativeContentsCollection = new AttachComponent.NarrativeContents[m_elements.Length];
		for (var i = 0; i < m_elements.Length; ++i)
		{
			var element = m_elements[i];
			var elementEndEvent = m_elementEndEvents[i];
			var dialogInfo = DialogTable.Get(element.GetDialogTableID());
			var audioId = element.GetDialogAudioID();
			narrativeContentsCollection[i] = new AttachComponent.NarrativeContents(element.GetNpcUrl(),
																				   dialogInfo.NPCName,
																				   dialogInfo.Desc,
																				   element.m_canSkip,
																				   m_interfaceHide,
																				   element.m_lifeTime,
																				   element.m_buttonActiveTime,
																				   elementEndEvent.OnEnd,
																				   audioId,
																				   element.m_audioDelayTime);
			// The extra NPC slots are passed even when m_addNpc is false; the flag travels as the
			// last argument.
			narrativeContentsCollection[i].AddNpcContents(
				element.m_npcUrl1,
				element.m_npcUrl2,
				element.m_npcName1,
				element.m_npcName2,
				element.m_npcPos,
				element.m_npc1Pos,
				element.m_npc2Pos,
				element.m_isActiveNpcURL,
				element.m_isActiveNpcURL1,
				element.m_isActiveNpcURL2,
				element.m_addNpc
			);
		}
		Engine.Instance.UIContainer.createNarrativeDialog(narrativeContentsCollection,
			m_pause,
			haltLock,
			noDamageLock);
	}

    #region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override string[] GetEventNames()
	{
		return new[] {
			StartEventName, // 0
		};
	}

	/// <summary>
	/// Yields one entry per element, named by index as "Narrative 0", "Narrative 1" and so on, with
	/// that element's own end-socket array as the value. Yields nothing when m_elements is null.
	/// </summary>
	public IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays
	{
		get
		{
			if(m_elements == null)
			{
				yield break;
			}
			for(int i=0; i<m_elements.Length; i++)
			{
				string name = string.Format("Narrative {0}", i);
				yield return new KeyValuePair<string, EventReceiveSocket[]>(name, m_elements[i].m_endEvents);
			}
		}
	}

	public void EventReceiverSocketsCleaning()
	{
		if(m_elements == null)
		{
			return;
		}
		for(int i=0; i<m_elements.Length; i++)
		{
			Element element = m_elements[i];
			if(element == null || element.m_endEvents == null)
			{
				continue;
			}
			// Replaces the element's array with the cleaner's result, which is why the field
			// cannot be readonly; null elements and null socket arrays are skipped.
			element.m_endEvents = EventReceiverSocketsCleaner.Cleaning(element.m_endEvents);
		}
	}

	#endregion
}
