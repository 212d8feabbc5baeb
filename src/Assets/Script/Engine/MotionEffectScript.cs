using System;
using System.Collections.Generic;
using Assets.Script.Engine.Effect;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The effects that go with a creature's animations: each motion effect is attached to its
	/// bone when its animation starts; eternal effects stay on the creature for its whole life;
	/// blood effects mark hits. Kept on a child object of the creature.
	/// </summary>
	public class MotionEffectScript : MonoBehaviour
	{
		[Serializable]
		public class MotionEffect
		{
			public string m_animationName;
			public GameObject m_effectPrefab;
			public string m_boneName;
		}

		[Serializable]
		public class EternalEffect
		{
			public GameObject m_effectPrefab;
			public string m_boneName;
			/// <summary>Monsters lose these effects when they die.</summary>
			public bool m_killOnDie = true;
		}

		public MotionEffect[] m_motionEffects = new MotionEffect[0];
		public EternalEffect[] m_eternalEffects = new EternalEffect[0];
		public EternalEffect[] m_extraEternalEffects = new EternalEffect[0];
		public GameObject[] m_bloodEffects = new GameObject[0];
		public GameObject m_dustEffect;

		private IMotionEffectOwner m_owner;
		private readonly List<IEffectHandle> m_motionHandles = new List<IEffectHandle>();
		private readonly List<KeyValuePair<EternalEffect, IEffectHandle>> m_eternalHandles = new List<KeyValuePair<EternalEffect, IEffectHandle>>();
		private IEffectHandle m_dustHandle;
		private bool m_hideEffect;
		private bool m_hideEternalEffect;

		public void SetOwner(IMotionEffectOwner owner)
		{
			m_owner = owner;
		}

		private IEffectHandle Attach(GameObject prefab, string boneName)
		{
			if (m_owner == null || prefab == null)
				return null;
			var info = new EffectAttachInfo(prefab);
			info.AttachBoneName = boneName ?? string.Empty;
			IEffectHandle handle = m_owner.AttachEffect(info);
			return handle;
		}

		public void OnAnimation(string animationName)
		{
			if (m_hideEffect || m_owner == null || m_owner.IsHide(CreatureHide.Effect))
				return;
			foreach (MotionEffect motionEffect in m_motionEffects)
			{
				if (motionEffect == null || motionEffect.m_animationName != animationName)
					continue;
				IEffectHandle handle = Attach(motionEffect.m_effectPrefab, motionEffect.m_boneName);
				if (handle != null)
					m_motionHandles.Add(handle);
			}
		}

		public void CreateEternalEffect(bool extra)
		{
			foreach (EternalEffect eternal in extra ? m_extraEternalEffects : m_eternalEffects)
			{
				if (eternal == null)
					continue;
				IEffectHandle handle = Attach(eternal.m_effectPrefab, eternal.m_boneName);
				if (handle == null)
					continue;
				handle.Hide(m_hideEternalEffect);
				m_eternalHandles.Add(new KeyValuePair<EternalEffect, IEffectHandle>(eternal, handle));
			}
		}

		public void KillEternalEffect()
		{
			foreach (var pair in m_eternalHandles.ToArray())
			{
				if (!pair.Key.m_killOnDie)
					continue;
				pair.Value.Destroy(false);
				m_eternalHandles.Remove(pair);
			}
		}

		/// <summary>Starts the running dust again, for a creature that has just appeared.</summary>
		public void ResetDust()
		{
			if (m_dustHandle != null)
				m_dustHandle.Destroy(true);
			m_dustHandle = Attach(m_dustEffect, string.Empty);
		}

		public void Hide(bool hideEffect, bool hideEternalEffect)
		{
			m_hideEffect = hideEffect;
			m_hideEternalEffect = hideEternalEffect;
			foreach (IEffectHandle handle in m_motionHandles)
				handle.Hide(hideEffect);
			foreach (var pair in m_eternalHandles)
				pair.Value.Hide(hideEternalEffect);
			if (m_dustHandle != null)
				m_dustHandle.Hide(hideEffect);
		}

		/// <summary>The blood of a hit at the position; the attacker's class picks the kind when there are several.</summary>
		public void PlayBloodEffect(int invokerClassID, Vector3 position)
		{
			if (m_hideEffect || m_bloodEffects.Length == 0)
				return;
			int index = invokerClassID >= 0 ? invokerClassID % m_bloodEffects.Length : 0;
			if (m_bloodEffects[index] != null)
				GameObjectPool.Instantiate(m_bloodEffects[index], position, Quaternion.identity, true);
		}

		public void Clear()
		{
			foreach (IEffectHandle handle in m_motionHandles)
				handle.Destroy(true);
			m_motionHandles.Clear();
		}
	}
}
