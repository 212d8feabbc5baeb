/*
 * Shows speech bubbles, with optional voice, on one or more creatures when a "start" event
 * arrives. Each Element chooses a target (the player, the activator, or a fixed creature) and a
 * delay. The speech text and the voice can vary with the player's class ID when the target is the
 * player. For each element, Speechbubble builds a callback and hands it to a
 * DelayedTargetActivator on a newly created GameObject. That component later invokes the callback
 * with the target.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

public class SpeechBubbleEventReceiver : AbstractTriggerEventReceiver
{
	#region Progress

	[System.Serializable]
	public class Element
	{
		public float delay;

		public bool m_isMySelf;
		public bool m_isTargetIsActivator;

		[When("m_isMySelf", false)]
		public CreatureScript target;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc1;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc2;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc3;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc4;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc5;
		[When("m_isMySelf", true)]
		public int m_dialogTableIDPc6;
		public int m_dialogTableID;
		[Header("When IgnorePlayerDir is false, target goes to non-battle state")]
		public bool m_ignorePlayerDir;
		public bool m_overridePrevious;

		#region サウンド系
		[When("m_isMySelf", false)]
		[Header("ボイス : Audio ID / 優先度 : Voice Importance")]
		public string m_audioID;
		[When("m_isMySelf", true)]
		public string m_audioIDPc1;
		[When("m_isMySelf", true)]
		public string m_audioIDPc2;
		[When("m_isMySelf", true)]
		public string m_audioIDPc3;
		[When("m_isMySelf", true)]
		public string m_audioIDPc4;
		[When("m_isMySelf", true)]
		public string m_audioIDPc5;
		[When("m_isMySelf", true)]
		public string m_audioIDPc6;
		public int m_voice_Importance;
		#endregion

		public float remainTime = 5.0f;

		/// <summary>
		/// For the player's own bubble, class IDs 0 to 5 choose the Pc1 to Pc6 table IDs. Any other
		/// ID falls back to m_dialogTableID instead of throwing. For example, with m_isMySelf false
		/// and m_dialogTableID 7, the bubble shows entry 7's Desc.
		/// </summary>
		public string GetSpeech()
		{
			int tableID = m_dialogTableID;
			if (m_isMySelf)
			{
				switch (Engine.Instance.PCClassID)
				{
					case 0:
						tableID = m_dialogTableIDPc1;
						break;
					case 1:
						tableID = m_dialogTableIDPc2;
						break;
					case 2:
						tableID = m_dialogTableIDPc3;
						break;
					case 3:
						tableID = m_dialogTableIDPc4;
						break;
					case 4:
						tableID = m_dialogTableIDPc5;
						break;
					case 5:
						tableID = m_dialogTableIDPc6;
						break;
				}
			}
			var dialogInfo = DialogTable.Get(tableID);
			return dialogInfo.Desc;
		}

		/// <summary>
		/// Follows the same mapping as GetSpeech and falls back to m_audioID for other class IDs.
		/// The importance is always m_voice_Importance, whatever the class.
		/// </summary>
		public void GetSoundInfo(out string audioID, out int importance)
		{
			audioID = m_audioID;
			importance = m_voice_Importance;
			if (m_isMySelf)
			{
				switch (Engine.Instance.PCClassID)
				{
					case 0:
						audioID = m_audioIDPc1;
						break;
					case 1:
						audioID = m_audioIDPc2;
						break;
					case 2:
						audioID = m_audioIDPc3;
						break;
					case 3:
						audioID = m_audioIDPc4;
						break;
					case 4:
						audioID = m_audioIDPc5;
						break;
					case 5:
						audioID = m_audioIDPc6;
						break;
				}
			}
		}
	}
	#endregion

	private const string StartEventName = "start";
	public Element[] m_elements = new Element[0];

	#region AbstractTriggerEventReceiver
	// 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
	//   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
	//   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

	protected override void AwakeImpl()
	{

	}

	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		if (EventNames[eventIndex] == StartEventName)
		{
			// Every element is scheduled at the same moment with its own delay, so the delays are
			// not chained one after another by this code.
			foreach (var element in m_elements)
			{
				Speechbubble(activator, element);
			}
		}
	}

	private static void Speechbubble(ITarget activator, Element element)
    {
        // The target is fixed at trigger time, but the text and audio are resolved inside the
        // callback when it runs, so they use the class ID current at that point.
        var target = GetTarget(activator, element);
        System.Action<ITarget> action = delegate(ITarget t)
        {
            var creatureScript = t as CreatureScript;
            // A target that is not a CreatureScript, or a null target, gets no bubble and no
            // voice.
            if (Util.IsNull(creatureScript) == false)
            {
                creatureScript.CreateSpeechBubble(
                    element.GetSpeech(),
                    element.remainTime,
                    !element.m_ignorePlayerDir,
                    element.m_overridePrevious
                );

                string audioID;
                int importance;
                element.GetSoundInfo(out audioID, out importance);
                // Only a null audio ID skips the voice, and the log shows m_dialogTableID even
                // when a per-class ID was used. An empty string is still passed to
                // PlaySpeechVoice.
                if (audioID == null)
                {
                    Debug.Log("Skipping audio...: " + element.m_dialogTableID);
                    return;
                }
                UIVoiceManager.Instance.PlaySpeechVoice(creatureScript.transform, audioID, importance);
            }
        };

        // Each call creates a new GameObject to host the delayer, so one start event with three
        // elements creates three of them.
        var tag = new GameObject("speech_bubble_activator");
        var delayer = tag.AddComponent<DelayedTargetActivator>();
        delayer.Play(element.delay, target, action);
	}

    /// <summary>
    /// Priority order: m_isMySelf wins over m_isTargetIsActivator, and the inspector-set target is
    /// used only when neither flag is set.
    /// </summary>
    private static ITarget GetTarget(ITarget activator, Element element)
    {
        if (element.m_isMySelf)
        {
            return Engine.Instance.Player;
        }

        if (element.m_isTargetIsActivator)
        {
            return activator;
        }

        return element.target;
    }

    protected override string[] GetEventNames()
	{
        return new[] {
			StartEventName, // 0
		};
	}

	#endregion
}
