using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// What the deals share: the clock, the maintain time after which the deal object goes, the
	/// hit bookkeeping (each target once, or again every interval for multi-hit deals, up to a
	/// hit count), the effects the deal makes and whether it counts as a ranged hit.
	/// </summary>
	public abstract class BaseDeal : IDeal
	{
		protected readonly DealDefineScript m_owner;
		protected readonly float m_maintainTime;
		protected readonly bool m_multiHit;
		protected readonly float m_dealInterval;
		protected readonly int m_maxHitCount;
		protected float m_elapsedTime;
		protected int m_hitCount;
		protected bool m_finished;
		protected bool m_damageEnabled = true;
		private readonly Dictionary<CreatureScript, float> m_lastHitTimes = new Dictionary<CreatureScript, float>();
		private readonly List<GameObject> m_effects = new List<GameObject>();

		protected BaseDeal(DealDefineScript owner, float maintainTime, bool multiHit, float dealInterval, int maxHitCount)
		{
			m_owner = owner;
			m_maintainTime = maintainTime;
			m_multiHit = multiHit;
			m_dealInterval = dealInterval;
			m_maxHitCount = maxHitCount;
		}

		protected CreatureScript Attacker
		{
			get { return m_owner.Attacker; }
		}

		protected Transform Transform
		{
			get { return m_owner.transform; }
		}

		protected static float DeltaTime
		{
			get { return Engine.Instance.DeltaTime; }
		}

		public virtual void Update()
		{
			if (m_finished)
				return;
			m_elapsedTime += DeltaTime;
			if (m_maintainTime > 0f && m_elapsedTime >= m_maintainTime)
				Finish();
		}

		public virtual void LateUpdate()
		{
		}

		public virtual void FixedUpdate()
		{
		}

		public virtual bool CanHit(CreatureScript target)
		{
			if (m_finished || !m_damageEnabled)
				return false;
			if (m_maxHitCount > 0 && m_hitCount >= m_maxHitCount)
				return false;
			float lastHitTime;
			if (!m_lastHitTimes.TryGetValue(target, out lastHitTime))
				return true;
			return m_multiHit && m_elapsedTime - lastHitTime >= m_dealInterval;
		}

		public virtual void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			dealResultOnHitWithDistance = null;
			m_lastHitTimes[target] = m_elapsedTime;
			m_hitCount++;
		}

		public virtual bool CanDamage()
		{
			return m_damageEnabled;
		}

		/// <summary>The deal's own range kind unless the deal settings force one.</summary>
		public bool IsLongRange
		{
			get
			{
				switch (m_owner.m_rangeType)
				{
					case RangeType.Short: return false;
					case RangeType.Long: return true;
					default: return DefaultLongRange;
				}
			}
		}

		protected virtual bool DefaultLongRange
		{
			get { return false; }
		}

		public virtual void OnAvoid(CreatureScript target)
		{
		}

		public virtual bool CanHitOnTriggerStay
		{
			get { return m_multiHit; }
		}

		public virtual void OnDestroy()
		{
			foreach (GameObject effect in m_effects)
			{
				if (effect != null)
					GameObjectPool.Destroy(effect);
			}
			m_effects.Clear();
		}

		/// <summary>Ends the deal: its object goes back to the pool.</summary>
		protected void Finish()
		{
			if (m_finished)
				return;
			m_finished = true;
			m_owner.DestroyGameObject();
		}

		/// <summary>An effect that lives as long as the deal.</summary>
		protected GameObject AttachEffect(GameObject prefab)
		{
			if (prefab == null)
				return null;
			GameObject effect = GameObjectPool.Instantiate(prefab, Transform.position, Transform.rotation, true);
			effect.transform.parent = Transform;
			m_effects.Add(effect);
			return effect;
		}

		/// <summary>An effect left behind at a place (an explosion, a destroy flash).</summary>
		protected static void SpawnEffect(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			if (prefab != null)
				GameObjectPool.Instantiate(prefab, position, rotation, false);
		}

		/// <summary>A random point in a circle of the radius.</summary>
		protected static Vector2 RandomInCircle(float radius)
		{
			float angle = Random.Range(0f, Mathf.PI * 2f);
			float distance = Mathf.Sqrt(Random.Range(0f, 1f)) * radius;
			return new Vector2(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance);
		}

		protected static Vector3 Flat(Vector3 vector)
		{
			return new Vector3(vector.x, 0f, vector.z);
		}

		/// <summary>The yaw that looks from one place to another; 0 when they (nearly) meet.</summary>
		protected static float YawTo(Vector3 from, Vector3 to)
		{
			if (Flat(to - from).sqrMagnitude < 0.0001f)
				return 0f;
			return CommonMath.GetRotationY(from, to);
		}

		/// <summary>Turns a yaw toward another by at most the step, the short way round.</summary>
		protected static float TurnToward(float current, float target, float maxStep)
		{
			float delta = Mathf.DeltaAngle(current, target);
			return current + Mathf.Clamp(delta, -maxStep, maxStep);
		}
	}
}
