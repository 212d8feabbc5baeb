/*
 * Runs a breakable scene object with up to four visual stages (before, middle, after, after2) and
 * a durability count that drops by one per applied interaction. Hits arrive through Hit, which has
 * a cooldown, or through trigger colliders touched by a creature in a knockdown, knockback, dead
 * or falling state. DoHit plays effects for any attacker, but only the locally controlled attacker
 * changes durability: it sends a TriggerRequestPacket when syncing to the game server, and
 * otherwise calls ForceInteraction directly. ForceInteraction fires the matching hit-event sockets
 * and shows the middle stage, and at zero durability it starts ActiveCrash, which shows an after
 * stage, blocks further hits, plays the destroy effects and fires the destroy sockets. The object
 * registers in the trigger and crash-object repositories on awake and removes itself by NetID on
 * destroy.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.Engine.Effect;
using ServerLibrary.Packets;
using UnityEngine;

public class CrashScript : AbstractTriggerEventReceiver, ITransform, ITarget, IEventReceiverContainer, ITriggerInteraction
{
	/// <summary>
	/// Chooses which attackers pass IsCrashAgent. OnlyCreatureImpact makes it false for everyone,
	/// so only the collider path, which never consults it, can break the object.
	/// </summary>
	public enum CrashAgent
	{
		Monster = 0,
		Player = 1,
		All = 2,
		MyTeam = 3,
		Enemy = 4,
		OnlyCreatureImpact = 1000,
	}
	public GameObject m_before;
	public GameObject m_middle;
	public GameObject m_after;
	public GameObject m_after2;
	/// <summary>
	/// Hits needed to break. With 3, interactions leave 2, then 1, and the third reaches 0 and
	/// starts the crash.
	/// </summary>
	public int m_durability = 1;
	public GameObject m_hitEffectPrefab;
	public GameObject m_crashEffectPrefab;
	public string m_hitAudioID;
	public string m_destroyAudioID;
	public bool m_hitIndicate;
	private HitOrInvincibleIndicator m_beforeHitIndicator;
	private HitOrInvincibleIndicator m_middleHitIndicator;
	private HitOrInvincibleIndicator m_afterHitIndicator;
	private HitOrInvincibleIndicator m_after2HitIndicator;
	/// <summary>
	/// When false, Hit, Attackable and the collider path all ignore the object. AwakeImpl clears it
	/// when m_enabledByEvent is set, and trigger event 1 sets it again.
	/// </summary>
	private bool m_enabled = true;
	public float m_delay;
	public bool m_turnOffNavMesh;
	[When("m_turnOffNavMesh", true)]
	public float m_turnOffNavAgentTime;
	/// <summary>
	/// Countdown for disabling navigation after the crash. Once it has fired it is parked at
	/// float.MinValue so UpdateTurnOffNavMesh never fires again.
	/// </summary>
	private float m_turnOffNavAgentRemainTime;
	public bool m_enabledByEvent;
	[When("m_enabledByEvent", true)]
	public Vector2 m_signalParam = new Vector2(1f, 1f);
	/// <summary>
	/// Read only in Start (auto go-to request) and in DisplayAfter (stop request), and both are
	/// skipped for Monster-only objects.
	/// </summary>
	public bool m_mandatory;
	private EffectAttacher m_effectAttacher;
	/// <summary>
	/// Each entry fires its sockets when the durability left after a decrement equals its
	/// m_eventDurability.
	/// </summary>
	public HitEvent[] m_hitEvents = new HitEvent[0];
	public EventReceiveSocket[] m_destroyEventSockets = new EventReceiveSocket[0];
	public CrashAgent m_crashAgent = CrashAgent.All;
	/// <summary>
	/// Seconds after an accepted Hit during which further Hit calls are dropped.
	/// </summary>
	public float m_hitDelay = 1f;
	/// <summary>
	/// Set once the crash delay has passed; blocks all hit paths and is what IsDead reports.
	/// </summary>
	private bool m_isDestroying;
	private float m_hitWaitTime;
	[System.Serializable]
	public class HitEvent
	{
		public int m_eventDurability;
		public EventReceiveSocket[] m_eventSockets = new EventReceiveSocket[0];
	}
    /// <summary>
    /// An event-enabled object starts disabled and with its signal off. Both repositories are
    /// optional and are checked for null.
    /// </summary>
    protected override void AwakeImpl()
    {
        if(m_enabledByEvent == true)
		{
			m_enabled = false;
			TurnSignal(false);
		}
		m_effectAttacher = new EffectAttacher(transform, CreatureType.CrashObject);
		if(Engine.Instance.TriggerRepository != null)
		{
			Engine.Instance.TriggerRepository.Add(this);
        }
	    if(Engine.Instance.CrashObjectRepository != null)
	    {
		    Engine.Instance.CrashObjectRepository.Add(this);
	    }
    }
	/// <summary>
	/// Indices follow GetEventNames: 0 is "Set Mandatory", 1 is "Set Enabled". Any other index does
	/// nothing.
	/// </summary>
	public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		switch(eventIndex)
		{
		case 0: 
			m_mandatory = true;
			break;
		case 1:
			m_enabled = true;
			TurnSignal(true);
			break;
		}
	}
	private void TurnSignal(bool turnOn)
	{
		if(m_before != null)
		{
			TurnSignal(m_before, turnOn);
		}
		if(m_middle != null)
		{
			TurnSignal(m_middle, turnOn);
		}
		if(m_after != null)
		{
			TurnSignal(m_after, turnOn);
		}
		if(m_after2 != null)
		{
			TurnSignal(m_after2, turnOn);
		}
	}
	/// <summary>
	/// Only renderers whose material has the signal property are touched. Reading Renderer.material
	/// gives that renderer its own material instance.
	/// </summary>
	private void TurnSignal(GameObject go, bool turnOn)
	{
		foreach(var an in go.GetComponentsInChildren<Renderer>())
		{
			if(an.material.HasProperty(ShaderProperties._SignalParamProperty) == false) continue;
			if(turnOn == true)
			{
				an.material.SetVector(ShaderProperties._SignalParamProperty, m_signalParam);
			}
			else
			{
				an.material.SetVector(ShaderProperties._SignalParamProperty, Vector4.zero);
			}
		}
	}
    /// <summary>
    /// Forces the before stage visible first, so any stage activation left in the scene is
    /// overridden before auto go-to and indicator setup.
    /// </summary>
    private void Start()
	{
		DisplayBefore();
		CallPlayerAutoGoto();
		CreateHitIndicator();
	}
	/// <summary>
	/// Builds one indicator per non-null stage; missing stages keep a null indicator, which the
	/// update and start helpers skip.
	/// </summary>
	private void CreateHitIndicator()
	{
		if(!m_hitIndicate) return;
		m_beforeHitIndicator = CrateHitIndicator(m_before);
		m_middleHitIndicator = CrateHitIndicator(m_middle);
		m_afterHitIndicator = CrateHitIndicator(m_after);
		m_after2HitIndicator = CrateHitIndicator(m_after2);
	}
	private HitOrInvincibleIndicator CrateHitIndicator(GameObject go)
	{
		if(go == null) return null;
		return new HitOrInvincibleIndicator(go, false);
	}
	private void UpdateHitIndicator()
	{
		if(!m_hitIndicate) return;
		UpdateHitIndicator(m_before, m_beforeHitIndicator);
		UpdateHitIndicator(m_middle, m_middleHitIndicator);
		UpdateHitIndicator(m_after, m_afterHitIndicator);
		UpdateHitIndicator(m_after2, m_after2HitIndicator);
	}
	/// <summary>
	/// Only the currently active stage's indicator is advanced.
	/// </summary>
	private void UpdateHitIndicator (GameObject go, HitOrInvincibleIndicator hitIndicator)
	{
		if(go == null) return;
		if(!go.activeSelf) return;
		if(hitIndicator == null) return;
		hitIndicator.Update(false);
	}
	private void StartHitIndicator()
	{
		if(!m_hitIndicate) return;
		StartHitIndicator(m_before, m_beforeHitIndicator);
		StartHitIndicator(m_middle, m_middleHitIndicator);
		StartHitIndicator(m_after, m_afterHitIndicator);
		StartHitIndicator(m_after2, m_after2HitIndicator);
	}
	/// <summary>
	/// Starts the damage flash on the stage that is active at call time, so callers switch stages
	/// first.
	/// </summary>
	private void StartHitIndicator (GameObject go, HitOrInvincibleIndicator hitIndicator)
	{
		if(go == null) return;
		if(!go.activeSelf) return;
		if(hitIndicator == null) return;
		hitIndicator.PlayDamageMaterialEffect(false, false);
	}
	/// <summary>
	/// Same gates as Hit apart from the cooldown, followed by the attacker filter.
	/// </summary>
	public bool Attackable(CreatureType attackerCreatureType, bool attackerCreatureIsMyTeam)
	{
		if(m_enabled == false) return false;
		if(m_isDestroying == true) return false;
	    return IsCrashAgent(attackerCreatureType, attackerCreatureIsMyTeam);
	}
	private void DisplayBefore()
	{
		if(m_before != null)
		{
			m_before.SetActive(true);
		}
		if(m_middle != null)
		{
			m_middle.SetActive(false);
		}
		if(m_after != null)
		{
			m_after.SetActive(false);
		}
		if(m_after2 != null)
		{
			m_after2.SetActive(false);
		}
	}
	private void DisplayMiddle()
	{
		if(m_before != null)
		{
			m_before.SetActive(false);
		}
		if(m_middle != null)
		{
			m_middle.SetActive(true);
		}
		if(m_after != null)
		{
			m_after.SetActive(false);
		}
		if(m_after2 != null)
		{
			m_after2.SetActive(false);
		}
	}
	/// <summary>
	/// With both after stages present, Random.Range(0, 2) returns 0 or 1 because its integer upper
	/// bound is exclusive, giving each stage an even chance.
	/// </summary>
	private void DisplayAfter()
	{
		if(m_before != null)
		{
			m_before.SetActive(false);
		}
		if(m_middle != null)
		{
			m_middle.SetActive(false);
		}
		if(m_after != null && m_after2 != null)
		{
			var displayAfter1 = Random.Range(0, 2);
			if(displayAfter1 == 0)
			{
				m_after.SetActive(true);	
			}else
			{
				m_after2.SetActive(true);
			}
		}else if(m_after != null)
		{
			m_after.SetActive(true);
		}else if(m_after2 != null)
		{
			m_after2.SetActive(true);
		}
		CallPlayerStopGoto();
	}
	/// <summary>
	/// Reassigns the layer every time the component is enabled.
	/// </summary>
	private void OnEnable()
	{
		gameObject.layer = LayerMask.NameToLayer("Destroyable");
	}
	/// <summary>
	/// The crash-object entry may already have been removed in ActiveCrash; this removes it again
	/// by the same NetID.
	/// </summary>
	private void OnDestroy()
	{
		if(Engine.Instance.TriggerRepository != null)
	    {
		    Engine.Instance.TriggerRepository.Remove(NetID);
        }
	    if(Engine.Instance.CrashObjectRepository != null)
	    {
		    Engine.Instance.CrashObjectRepository.Remove(NetID);
	    }
    }
    public void DestroyNow()
    {
	    Destroy(gameObject);
    }
	/// <summary>
	/// The cooldown is set before DoHit. With m_hitDelay 1, a hit at t=0 is taken, one at t=0.5 is
	/// dropped, and one at t≥1 is taken again.
	/// </summary>
	public void Hit(CreatureScript attacker, bool pauseWhenHit, float pauseTime, List<GameObject> extraHitEffectPrefabs = null, string extraHitAudioID = null)
	{
		if(m_enabled == false) return;
		if(m_isDestroying == true) return;
		if(m_hitWaitTime > 0f) return;
		m_hitWaitTime = m_hitDelay;
		DoHit(attacker, pauseWhenHit, pauseTime, extraHitEffectPrefabs, extraHitAudioID);
	}
	/// <summary>
	/// Effects, audio and the attacker's animation pause run on every client. The durability step
	/// is skipped unless the attacker is under local control.
	/// </summary>
	private void DoHit(CreatureScript attacker, bool pauseWhenHit, float pauseTime, IEnumerable<GameObject> extraHitEffectPrefabs, string extraHitAudioID)
	{
		if(extraHitEffectPrefabs != null)
		{
			foreach(var hitEffectPrefab in extraHitEffectPrefabs)
			{
				var effectInfo = new EffectAttachInfo(hitEffectPrefab);
				effectInfo.OtherTransform = attacker.Transform;
				m_effectAttacher.AttachEffect(effectInfo);
			}
		}
		if(extraHitAudioID != null)
		{
			EffectCreator.CreateStandAloneAudio(extraHitAudioID, transform.position, volume : attacker.AudioVolumeForCreature);
		}
		if(pauseWhenHit == true)
		{
			attacker.PauseAnimation(pauseTime);
		}
		if(attacker.IsUnderMyControl == false) return;
		// When syncing to the game server, this sends a request carrying the attacker's and this
		// object's NetIDs instead of changing durability locally.
		if(Engine.Instance.HasToSync == SyncTo.GameServer)
		{
			DestroyRequest(attacker);	
		}else
		{
			ForceInteraction(attacker, 1);
		}
	}
	/// <summary>
	/// Collider path: skips the hit cooldown and extra effects and always pauses the attacker for
	/// 0.15 s.
	/// </summary>
	private void HitImmediately(CreatureScript attacker)
	{
		if(m_isDestroying == true) return;
		if(m_enabled == false) return;
		DoHit(attacker, true, 0.15f, null, null);
	}
	private void DestroyRequest(CreatureScript attacker)
	{
		Engine.Instance.Network.Send(new ServerLibrary.Packets.TriggerRequestPacket(attacker.NetID, NetID, true, 1) );
	}
	/// <summary>
	/// Each call lowers durability by one. Calls that take it below zero match neither branch, so
	/// the crash coroutine starts only once, even if hits arrive during m_delay. Example:
	/// durability 3 with a hit event at 1 shows the middle stage on the first call, fires the event
	/// on the second, and crashes on the third.
	/// </summary>
	public void ForceInteraction(CreatureScript activator, int interactionCount)
	{
		m_durability--;
		if(m_durability > 0)
		{
			for(int i=0; i<m_hitEvents.Length; i++)
			{
				HitEvent eachHitEvent = m_hitEvents[i];
				if(m_durability != eachHitEvent.m_eventDurability) continue;
				for(int ii=0; ii<eachHitEvent.m_eventSockets.Length; ii++)
				{
					eachHitEvent.m_eventSockets[ii].Activate(activator, gameObject);
				}
			}
			PlayHitEffect();
			PlayHitAudio(activator);
			if(m_middle != null)
			{
				DisplayMiddle();	
			}
			// Runs after DisplayMiddle so the flash lands on the newly shown stage.
			StartHitIndicator();
		}else if(m_durability == 0)
		{
			StartCoroutine(ActiveCrash(activator));
		}
	}
	/// <summary>
	/// Waits m_delay seconds of scaled time before anything visible happens. m_isDestroying is
	/// still false during the wait.
	/// </summary>
	private IEnumerator ActiveCrash(CreatureScript activator)
	{
		yield return new WaitForSeconds(m_delay);
		DisplayAfter();
		m_isDestroying = true;
		if(Engine.Instance.CrashObjectRepository != null)
		{
		    Engine.Instance.CrashObjectRepository.Remove(NetID);
		}
		// Starts the navigation countdown, which Update runs only once m_isDestroying is true.
		m_turnOffNavAgentRemainTime = m_turnOffNavAgentTime;
		PlayDestroyEffect();
		PlayDestroyAudio(activator);
		StartHitIndicator();
		foreach(var socket in m_destroyEventSockets)
		{
			socket.Activate(activator, gameObject);
		}
	}
	private void PlayDestroyAudio(CreatureScript activator)
	{
		EffectCreator.CreateStandAloneAudio(m_destroyAudioID, Position, volume: activator.AudioVolumeForCreature);
	}
	private void PlayHitAudio(CreatureScript activator)
	{
		EffectCreator.CreateStandAloneAudio(m_hitAudioID, Position, volume: activator.AudioVolumeForCreature);
	}
	private void PlayHitEffect()
	{
		if(m_hitEffectPrefab != null)
		{
			GameObject effect = GameObjectPool.Instantiate(m_hitEffectPrefab, true);
			TransformLinker.LinkToParent(effect, gameObject);
		}
	}
	private void PlayDestroyEffect()
	{
		if(m_crashEffectPrefab != null)
		{
			GameObject effect = GameObjectPool.Instantiate(m_crashEffectPrefab, true);
			TransformLinker.LinkToParent(effect, gameObject);
		}
	}
	private void Update()
	{
		UpdateHitWaitTime();
		UpdateHitIndicator();
		if(!m_isDestroying) return;
		UpdateTurnOffNavMesh();
	}
	/// <summary>
	/// Counts down with the engine's delta time and clamps at 0, so Hit's "&gt; 0" test reopens
	/// exactly when the wait runs out.
	/// </summary>
	private void UpdateHitWaitTime()
	{
		if(m_hitWaitTime > 0f)
		{
			m_hitWaitTime = Mathf.Max(0f, m_hitWaitTime-Engine.Instance.DeltaTime);
		}
	}
	/// <summary>
	/// Uses Unity's Time.deltaTime rather than the engine delta. With a time of 0.5, the first
	/// NavMeshAgent and first NavMeshObstacle in the children are disabled after about 0.5 s; with
	/// 0 they are disabled on the first frame.
	/// </summary>
	private void UpdateTurnOffNavMesh()
	{
		if(!m_turnOffNavMesh) return;
		if(m_turnOffNavAgentRemainTime < 0) return;
		m_turnOffNavAgentRemainTime -= Time.deltaTime;
		if(m_turnOffNavAgentRemainTime <= 0f)
		{
			m_turnOffNavAgentRemainTime = float.MinValue;
			NavMeshAgent navMeshAgent = gameObject.GetComponentInChildren<NavMeshAgent>();
			if(navMeshAgent != null)
			{
				navMeshAgent.enabled = false;
			}
			NavMeshObstacle navMeshObstacle = gameObject.GetComponentInChildren<NavMeshObstacle>();
			if(navMeshObstacle != null)
			{
				navMeshObstacle.enabled = false;
			}
		}
	}
	/// <summary>
	/// Player mode accepts Player and Friend creatures; any other type falls through the later
	/// checks and returns false.
	/// </summary>
	public bool IsCrashAgent(CreatureType attackerCreatureType, bool attackerCreatureIsMyTeam)
	{
		if(m_crashAgent == CrashAgent.All)
		{
			return true;
		}else if(m_crashAgent == CrashAgent.OnlyCreatureImpact)
		{
			return false;
		}else if(m_crashAgent == CrashAgent.Player)
		{
			if(attackerCreatureType == CreatureType.Player) return true;
			if(attackerCreatureType == CreatureType.Friend) return true;
		}
		if(m_crashAgent == CrashAgent.Monster)
		{
			if(CreatureTypeHelper.IsMonsterType(attackerCreatureType)) return true;
		}
		if(m_crashAgent == CrashAgent.MyTeam)
		{
			return attackerCreatureIsMyTeam;
		}else if(m_crashAgent == CrashAgent.Enemy)
		{
			return !attackerCreatureIsMyTeam;
		}
		return false;
	}
	public void SetNetID(int netID)
	{
		m_netID = netID;
	}
	protected override string[] GetEventNames()
	{
		return new string[] { "Set Mandatory", "Set Enabled" };
	}
	/// <summary>
	/// The setter discards assignments, so the object's position is never changed through this
	/// interface.
	/// </summary>
	public Vector3 Position
	{
		get { return gameObject.transform.position; }
		set {}
	}
	public Vector3 RootPosition
	{
		get { return Position; }
	}
	public Vector3 StartPosition { get { return Position; } }
	public float RotationY { get; set; }
	public float Height { get; private set; }
	public float OriginalHeight { get { return Height; } }
	public bool Activate { get; set; }
	public Transform Transform { get { return gameObject.transform; } }
	public int Layer { get { return gameObject.layer; } }
	public bool IsMySelf { get; set; }
	public void SetCameraTargetBone(string boneName, float heightOffset, float interpolationTime, int entryPriority = 0, int changePriority = 0)
	{ }
	public Vector3 CameraTargetPosition { get { return Position; } }
	public float Radius { get { return 1f; } }
	public float Volume { get { return 1f; } }
	public void OnAttackDetected(CreatureScript attacker, bool guardBreakable)
	{ }
	public CreatureType CreatureType { get { return CreatureType.CrashObject; } }
	/// <summary>
	/// Reports a dead target from the moment the crash has begun; assignments are ignored.
	/// </summary>
	public bool IsDead { get { return m_isDestroying; } set { } }
	public bool IsFalling { get { return false; } }
	public void ChangeLimitLightQuality(CreatureShaderUtil.LightQuality limitLightQuality)
	{ }
	public Vector3 GetStatuePosition(NetID netID) { return Position; }
	public int TargetPriority { get; set; }
	public void NotifyIamAttackingWaiting(CreatureScript attacker)
	{ }
	public void NotifyIamAttackingMore(CreatureScript attacker)
	{ }
	public Vector3 Center { get; private set; }
	public bool SkipFpsCamera { get; set; }
	/// <summary>
	/// Runs only from Start, so a mandatory flag set later by trigger event 0 does not start auto
	/// go-to.
	/// </summary>
	private void CallPlayerAutoGoto()
	{
		if(m_mandatory == false) return;
		if(m_crashAgent == CrashAgent.Monster) return;
		if(Engine.Instance.Player == null) return;
		if(NetID == NetID.Invalid)
		{
			Debug.LogError("Auto Go To NetID is invalid : " + name);
			return;
		}
		Engine.Instance.Player.AutoGoTo(NetID, transform.position);
	}
	private void CallPlayerStopGoto()
	{
		if(m_mandatory == false) return;
		if(m_crashAgent == CrashAgent.Monster) return;
		if(Engine.Instance.Player == null) return;
		Engine.Instance.Player.StopGoTo(NetID);
	}
	/// <summary>
	/// Handling stay as well as enter lets a creature that is already overlapping break the object
	/// once it enters a qualifying state.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		ProcessCrashByCollider(other);
	}
	private void OnTriggerEnter(Collider other)
	{
		ProcessCrashByCollider(other);
	}
	/// <summary>
	/// Only finishes objects on their last durability point. CharacterController colliders are
	/// skipped, and only colliders tagged "Creature" with a CreatureScript count.
	/// </summary>
	private void ProcessCrashByCollider(Collider other)
	{
		if(m_isDestroying == true) return;
		if(m_enabled == false) return;
		if(m_durability > 1) return;
		if(other is CharacterController) return;
		CreatureScript csCreature = null;
		if(other.CompareTag("Creature"))
		{
			csCreature = other.gameObject.GetComponent<CreatureScript>();
		}
		if(csCreature == null) return;
		if(csCreature.CurrentStateType == CreatureStateType.Knockdown || csCreature.CurrentStateType == CreatureStateType.Knockback || 
			csCreature.CurrentStateType == CreatureStateType.Dead || csCreature.CurrentStateType == CreatureStateType.Falling)
		{
			HitImmediately(csCreature);
		}
	}
	/// <summary>
	/// Lists the destroy sockets first as "Destroy", then one "HitDurability N" entry per hit
	/// event.
	/// </summary>
	public IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays 
	{
		get
		{
			yield return new KeyValuePair<string, EventReceiveSocket[]>("Destroy", m_destroyEventSockets);
			if(m_hitEvents != null)
			{
				for(int i=0; i<m_hitEvents.Length; i++)
				{
					HitEvent hitEvent = m_hitEvents[i];
					string hitEventName = string.Format("HitDurability {0}", hitEvent.m_eventDurability);
					yield return new KeyValuePair<string, EventReceiveSocket[]>(hitEventName, hitEvent.m_eventSockets);
				}
			}
		}
	}
	/// <summary>
	/// Replaces each socket array with the cleaner's result; hit events keep their durability
	/// values.
	/// </summary>
	public void EventReceiverSocketsCleaning()
	{
		if(m_destroyEventSockets != null)
		{
			m_destroyEventSockets = EventReceiverSocketsCleaner.Cleaning(m_destroyEventSockets);
		}
		if(m_hitEvents != null)
		{
			for(int i=0; i<m_hitEvents.Length; i++)
			{
				var curEvent = m_hitEvents[i];
				curEvent.m_eventSockets = EventReceiverSocketsCleaner.Cleaning(curEvent.m_eventSockets);
			}
		}
	}
	/// <summary>
	/// Both interface NetIDs return the inherited NetID.
	/// </summary>
	NetID ITarget.NetID { get { return NetID; } }
	NetID ITriggerInteraction.NetID { get { return NetID; } }
}
