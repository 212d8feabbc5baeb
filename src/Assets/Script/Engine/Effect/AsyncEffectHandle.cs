/*
 * Wraps an effect whose prefab is loaded asynchronously. Until UpdateAsyncLoad sees the asset
 * loaded, it remembers SetActive and Hide calls and answers queries from the attach info. Once
 * loaded, it makes the effect through the caller's attach function, wraps it in an EffectHandle,
 * replays the remembered state, and forwards every later call. Destroy marks the handle so later
 * polling stops creating anything.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
	/// <summary>
	/// The handle of an effect whose prefab is still loading: calls made before it arrives are
	/// remembered and applied to the effect once it is made.
	/// </summary>
	public class AsyncEffectHandle : IEffectHandle
	{
		private readonly EffectAttachInfo m_info;
		private IAssetHandle m_assetHandle;
		private EffectHandle m_handle;
		private bool m_destroyed;
		private bool m_hide;
		/// <summary>
		/// The effect is active by default; this is what gets replayed if SetActive was never
		/// called.
		/// </summary>
		private bool m_active = true;

		public AsyncEffectHandle(EffectAttachInfo info)
		{
			m_info = info;
			m_assetHandle = AssetBundleUtil.GetAssetHandle<GameObject>(info.EffectPrefabAssetPath, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
		}

		/// <summary>Makes the effect once its prefab is loaded; true when there is nothing more to wait for.</summary>
		public bool UpdateAsyncLoad(Func<GameObject, EffectAttachInfo, GameObject> attach)
		{
			// True here tells the caller to stop polling: the handle was destroyed or never had an
			// asset.
			if (m_destroyed || m_assetHandle == null)
				return true;
			if (!m_assetHandle.IsLoaded)
				return false;
			GameObject prefab = m_assetHandle.GetAsset<GameObject>();
			// If the asset or the attached instance is null, no effect is made, and every later
			// call acts as on an empty handle.
			GameObject instance = prefab != null ? attach(prefab, m_info) : null;
			m_handle = instance != null ? new EffectHandle(instance) : null;
			if (m_handle != null)
			{
				// Replays visibility requested while loading, active state first.
				m_handle.SetActive(m_active);
				m_handle.Hide(m_hide);
			}
			return true;
		}

		public void Destroy(bool destroyNow = false)
		{
			// Marked before disposal so a later UpdateAsyncLoad returns at once and makes nothing.
			m_destroyed = true;
			if (m_handle != null)
				m_handle.Destroy(destroyNow);
			if (m_assetHandle != null)
				m_assetHandle.Dispose(DeleteMode.Delay);
			m_assetHandle = null;
		}

		public bool TryKillAllParticles()
		{
			return m_handle != null && m_handle.TryKillAllParticles();
		}

		public void ChangeTimerDestructSpeed(float animationSpeed)
		{
			if (m_handle != null)
				m_handle.ChangeTimerDestructSpeed(animationSpeed);
		}

		public void ChangeParticlesSpeed(float animationSpeed)
		{
			if (m_handle != null)
				m_handle.ChangeParticlesSpeed(animationSpeed);
		}

		public void ChangeEffectsSpeed(float animationSpeed)
		{
			if (m_handle != null)
				m_handle.ChangeEffectsSpeed(animationSpeed);
		}

		public bool ActiveSelf
		{
			// Before the effect exists, this reports the requested state instead of a real one.
			get { return m_handle != null ? m_handle.ActiveSelf : m_active; }
		}

		public Vector3 Position
		{
			get { return m_handle != null ? m_handle.Position : m_info.Pos; }
			// Before the effect exists a set is dropped, and the getter keeps returning the attach
			// info's position.
			set { if (m_handle != null) m_handle.Position = value; }
		}

		public Quaternion Rotation
		{
			get { return m_handle != null ? m_handle.Rotation : m_info.Rot; }
			set { if (m_handle != null) m_handle.Rotation = value; }
		}

		public void SetActive(bool active)
		{
			m_active = active;
			if (m_handle != null)
				m_handle.SetActive(active);
		}

		public void Hide(bool hide)
		{
			m_hide = hide;
			if (m_handle != null)
				m_handle.Hide(hide);
		}

		public GameObject EffectInstance
		{
			get { return m_handle != null ? m_handle.EffectInstance : null; }
		}
	}
}
