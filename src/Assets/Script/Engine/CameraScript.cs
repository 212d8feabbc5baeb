/*
 * Places a Unity camera on an orbit around its target on each LateUpdate. The idle snapshot,
 * blended from a previous one during a change, gives latitude, longitude, height offset and side
 * shift, while distance and field of view also add zoom, ride zoom and tracing offsets. The same
 * pass advances the slow-motion clock, counts down camera animations and jitters the position
 * while a quake lasts. Public calls only set state, which the next update applies, and all timing
 * uses unscaled delta so slow motion does not slow the camera itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The game camera: it orbits its target at a distance, latitude and longitude, with a field
	/// of view, height offset and side shift (the idle snapshot), zooms in and out by offsets,
	/// shakes for hits, slows time for a moment, and plays camera animations by priority.
	/// </summary>
	public class CameraScript : MonoBehaviour, ICameraScript
	{
		/// <summary>
		/// One playing animation; Remain counts down in unscaled seconds, and the animation ends
		/// when it runs out or when stopped by its handle.
		/// </summary>
		private class CameraAnimation
		{
			public Handle Handle;
			public AnimationClip Clip;
			public CameraAnimationPriority Priority;
			public float Remain;
		}

		private ICameraTarget m_target;
		private string m_targetBoneName = string.Empty;
		/// <summary>
		/// Default idle: distance 8, fov 45, latitude 30, longitude 0, height offset 1, no side
		/// shift, not following the target's rotation.
		/// </summary>
		private CameraSnapshot m_idle = new CameraSnapshot(8f, 45f, 30f, 0f, 1f, 0f, false);
		/// <summary>
		/// The snapshot being blended from; null means no change is running.
		/// </summary>
		private CameraSnapshot m_from;
		private float m_changeTime;
		private float m_changeElapsed;
		private float m_zoomDistOffset;
		private float m_zoomFovOffset;
		private float m_zoomSpeed = 3f;
		private float m_rideZoomDistOffset;
		private float m_rideZoomFovOffset;
		/// <summary>
		/// Zoom blend factor between 0 and 1, moving toward 1 while ZoomIn holds and toward 0
		/// otherwise.
		/// </summary>
		private float m_currentZoom;
		private float m_quakeRemain;
		private float m_quakePower;
		private float m_slowDelay;
		private float m_slowRemain;
		private float m_slowFadeOut;
		private float m_slowRate = 1f;
		private readonly List<CameraAnimation> m_animations = new List<CameraAnimation>();
		/// <summary>
		/// While halted, new quakes are refused; a quake already running keeps going.
		/// </summary>
		private readonly UserControlHalt m_stopQuake = new UserControlHalt();
		private bool m_enabled = true;

		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion Rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public bool HasToResetPosition { get; set; }

		public UserControlHalt StopQuake
		{
			get { return m_stopQuake; }
		}

		public bool ZoomIn { get; set; }

		public bool RideZoom { get; set; }

		public float ZoomFovOffset
		{
			get { return m_zoomFovOffset; }
		}

		public float ZoomDistanceOffset
		{
			get { return m_zoomDistOffset; }
		}

		public float FovTracingOffset { get; set; }

		public float DistanceTracingOffset { get; set; }

		public float OriginalRotationY
		{
			get { return m_idle.Longitude; }
		}

		public float Logitude
		{
			get { return CurrentSnapshot.Longitude; }
		}

		public AudioListenerType CurrentAudioListenerType { get; set; }

		public AudioListener CurrentAudioListener
		{
			// The component is looked up again on every access.
			get { return GetComponent<AudioListener>(); }
		}

		public bool IsEnable
		{
			get { return m_enabled; }
		}

		public void Enable(bool isEnable)
		{
			m_enabled = isEnable;
		}

		#region Snapshot

		/// <summary>The idle snapshot, blended from the previous one while it changes.</summary>
		private CameraSnapshot CurrentSnapshot
		{
			get
			{
				// With no from snapshot, or once elapsed reaches the change time, the idle
				// snapshot is used as it is; a change time of 0 switches at once.
				if (m_from == null || m_changeTime <= 0f || m_changeElapsed >= m_changeTime)
					return m_idle;
				// Example: a change time of 2 with 0.5 elapsed blends a quarter of the way from
				// the old snapshot to the new one.
				return CameraSnapshot.Lerp(m_from, m_idle, m_changeElapsed / m_changeTime);
			}
		}

		public void InitIdle(float distance, float fov, float latitude, float longitude, float heightOffset, float widthOffset, bool followTargetRotation)
		{
			m_idle = new CameraSnapshot(distance, fov, latitude, longitude, heightOffset, widthOffset, followTargetRotation);
			// Dropping m_from cancels any running change, so the new idle applies at once.
			m_from = null;
		}

		public void SetIdle(float distance, float fov, float latitude, float longitude, float heightOffset, float widthOffset, bool followTargetRotation, float changeTime = 0)
		{
			// The blended view at this moment becomes the start, so a change begun mid-blend does
			// not jump.
			m_from = CurrentSnapshot.Clone();
			m_idle = new CameraSnapshot(distance, fov, latitude, longitude, heightOffset, widthOffset, followTargetRotation);
			m_changeTime = changeTime;
			m_changeElapsed = 0f;
		}

		public CameraSnapshot Snap()
		{
			return CurrentSnapshot.Clone();
		}

		public float Fov
		{
			// Example: idle fov 45, a zoom fov offset of -10 with zoom factor 0.5, and no ride
			// zoom give 40 plus the tracing offset.
			get { return CurrentSnapshot.Fov + ZoomValue(m_zoomFovOffset, m_rideZoomFovOffset) + FovTracingOffset; }
		}

		public float Distance
		{
			get { return CurrentSnapshot.Distance + ZoomValue(m_zoomDistOffset, m_rideZoomDistOffset) + DistanceTracingOffset; }
		}

		private float ZoomValue(float zoomOffset, float rideOffset)
		{
			// The normal zoom offset scales with the zoom factor, while the ride offset applies in
			// full whenever RideZoom is on, with no easing.
			return zoomOffset * m_currentZoom + (RideZoom ? rideOffset : 0f);
		}

		public void GetCurrentDistanceAndFov(out float distance, out float fov)
		{
			distance = Distance;
			fov = Fov;
		}

		public void SetCurrentFov(float fieldOfView)
		{
			// Sets the Unity camera directly; the next ForceUpdate overwrites it with Fov whenever
			// the camera is enabled and has a target.
			Camera unityCamera = GetComponent<Camera>();
			if (unityCamera != null)
				unityCamera.fieldOfView = fieldOfView;
		}

		public void SetZoom(float distOffset, float fovOffset, float zoomSpeed)
		{
			m_zoomDistOffset = distOffset;
			m_zoomFovOffset = fovOffset;
			m_zoomSpeed = zoomSpeed;
		}

		public void SetRideZoom(float distOffset, float fovOffset, float zoomSpeed)
		{
			m_rideZoomDistOffset = distOffset;
			m_rideZoomFovOffset = fovOffset;
		}

		#endregion

		#region Target

		public void SetTarget(ICameraTarget target, bool strongCameraTarget, string targetBone = "", float interpolationTime = 0, float targetFollowTime = -1)
		{
			m_target = target;
			m_targetBoneName = targetBone ?? string.Empty;
			// A target switch with no interpolation time is flagged for a position reset;
			// ForceUpdate clears the flag after placing the camera.
			HasToResetPosition = interpolationTime <= 0f;
		}

		public ICameraTarget GetCurrentTarget()
		{
			return m_target;
		}

		public string GetCurrentTargetBoneName()
		{
			return m_targetBoneName;
		}

		public void SetEnemy(ICameraTarget target)
		{
			Enemy = target;
		}

		public ICameraTarget Enemy { get; private set; }

		public float GetRotationY()
		{
			return transform.eulerAngles.y;
		}

		public Vector3 SpringTargetPosition
		{
			// Without a target, the spring target is the camera's own position.
			get { return m_target != null ? m_target.CameraTargetPosition + Vector3.up * CurrentSnapshot.HeightOffset : transform.position; }
		}

		#endregion

		#region Quake and slow

		public void Quake(CreatureType creatureType)
		{
			// Power depends on the creature type: 0.3 for bosses, 0.1 for other monsters and 0.05
			// otherwise, always for 0.2 seconds.
			float power = CreatureTypeHelper.IsBoss(creatureType) ? 0.3f : CreatureTypeHelper.IsMonsterType(creatureType) ? 0.1f : 0.05f;
			StartQuake(0.2f, power);
		}

		public void Quake(AttackTable.CameraQuake cameraQuake)
		{
			StartQuake(cameraQuake.m_time, cameraQuake.m_power);
		}

		public void QuakeAndFlashForKill()
		{
			StartQuake(0.4f, 0.3f);
			Slow(0f, 0.3f, 0.3f, 0.2f);
		}

		private void StartQuake(float time, float power)
		{
			if (m_stopQuake.Halt)
				return;
			// Overlapping quakes take the longer time and the stronger power instead of adding up.
			m_quakeRemain = Mathf.Max(m_quakeRemain, time);
			m_quakePower = Mathf.Max(m_quakePower, power);
		}

		/// <summary>Time runs at the rate for a while after the delay, then eases back over the fade out.</summary>
		public void Slow(float delay, float rate, float time, float fadeOutTime)
		{
			// A new call replaces any slow in progress, including its remaining delay.
			m_slowDelay = delay;
			m_slowRate = rate;
			m_slowRemain = time;
			m_slowFadeOut = fadeOutTime;
		}

		public void EndSlow()
		{
			m_slowRemain = 0f;
			m_slowFadeOut = 0f;
			// The time scale returns to 1 at once.
			Time.timeScale = 1f;
		}

		public void ColorOverlay(Color color, bool enable)
		{
			// Disabling sets the overlay to clear, forgetting the color.
			OverlayColor = enable ? color : Color.clear;
		}

		public Color OverlayColor { get; private set; }

		#endregion

		#region Camera animations

		public Handle SetCameraAnimation(AnimationClip clip, float fadeInTime, float fadeOutTime, CameraAnimationPriority priority, bool enableCameraLight = false, float cameraLightIntensity = 1f, bool applyCameraLightToBg = false)
		{
			// Uses the current target, no bone, and the defaults for every flag.
			return SetCameraAnimation(m_target, string.Empty, clip, 0f, fadeInTime, fadeOutTime, priority, false, false, false, false, false, false, false, false, 0f, 0f, false, CameraAnimationCasting.Stay, enableCameraLight, cameraLightIntensity, applyCameraLightToBg);
		}

		/// <summary>
		/// Plays a camera animation unless one of higher priority plays; it ends after its clip
		/// (and its fades) or when stopped by its handle.
		/// </summary>
		public Handle SetCameraAnimation(ICameraTarget animationTarget, string targetBoneName, AnimationClip clip, float targetFollowTime, float fadeInTime, float fadeOutTime, CameraAnimationPriority priority, bool stopUserControl = false, bool stopBattle = false, bool noDamage = false, bool stopQuake = false, bool enabledCharacterMark = false, bool enableCharacterSpeechBubble = false, bool eternalEffectEnable = false, bool changeFog = false, float fogStart = 0f, float fogEnd = 0f, bool hideWeatherEffect = false, CameraAnimationCasting casting = CameraAnimationCasting.Stay, bool enableCameraLight = false, float cameraLightIntensity = 1f, bool applyCameraLightToBg = false)
		{
			// A playing animation of strictly higher priority blocks the new one, which then gets
			// a null handle; equal or lower priority is replaced.
			foreach (CameraAnimation playing in m_animations)
			{
				if (playing.Priority > priority)
					return null;
			}
			// At most one animation is kept: the new one replaces all others, and their handles
			// then stop nothing.
			m_animations.Clear();
			var animation = new CameraAnimation
			{
				Handle = new Handle(),
				Clip = clip,
				Priority = priority,
				Remain = (clip != null ? clip.length : 0f) + fadeInTime + fadeOutTime,
			};
			m_animations.Add(animation);
			// A null animation target keeps the current camera target; otherwise the new target
			// stays after the animation ends.
			if (animationTarget != null)
				m_target = animationTarget;
			return animation.Handle;
		}

		public bool IsPlayingCameraAnimation
		{
			get { return m_animations.Count > 0; }
		}

		public void StopCameraAnimation(Handle handle)
		{
			// Stopping with a handle that is not playing, or with null, changes nothing.
			m_animations.RemoveAll(animation => animation.Handle == handle);
		}

		public void StopCameraAnimation()
		{
			m_animations.Clear();
		}

		#endregion

		#region Screen

		private Camera UnityCamera
		{
			get { return GetComponent<Camera>(); }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Camera unityCamera = UnityCamera;
			// Without a Camera component every point maps to zero, which IsInScreen then treats as
			// off-screen because z is not positive.
			return unityCamera != null ? unityCamera.WorldToViewportPoint(position) : Vector3.zero;
		}

		public bool IsInScreen(Vector3 worldPos)
		{
			Vector3 viewport = WorldToViewportPoint(worldPos);
			// Points behind the camera have z at or below zero and are excluded even when x and y
			// fall in range.
			return viewport.z > 0f && viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f;
		}

		/// <summary>The field of view that would just take the point in, from where the camera stands.</summary>
		public float ReverseCalculateFov(Vector3 worldPos)
		{
			Vector3 local = transform.InverseTransformPoint(worldPos);
			// Points at or behind the camera plane fall back to the current Fov.
			if (local.z <= 0f)
				return Fov;
			// Only the vertical offset is used. Example: a point 1 up and 1 ahead in camera space
			// gives atan2(1, 1) = 45 degrees, doubled to 90.
			return Mathf.Atan2(Mathf.Abs(local.y), local.z) * Mathf.Rad2Deg * 2f;
		}

		/// <summary>How much farther the camera would have to stand to take the point in at its field of view.</summary>
		public float ReverseCalculateDistanceOffset(Vector3 worldPos)
		{
			Vector3 local = transform.InverseTransformPoint(worldPos);
			// Example: with Fov 90 the half-angle tangent is 1, so a point 3 up and 2 ahead needs
			// depth 3 and gives an offset of 1.
			float needed = Mathf.Abs(local.y) / Mathf.Tan(Fov * 0.5f * Mathf.Deg2Rad);
			return needed - local.z;
		}

		#endregion

		/// <summary>Where a camera on the orbit stands from its target: latitude tips it up, longitude turns it round (degrees).</summary>
		public static Vector3 GetOffset(float latitude, float longitude, float distance)
		{
			// Example: latitude 0 and longitude 0 place the camera behind the target along
			// negative z; latitude 30 raises it so the orbit rotation looks down.
			return Quaternion.Euler(latitude, longitude, 0f) * Vector3.back * distance;
		}

		#region Update

		private void LateUpdate()
		{
			ForceUpdate();
		}

		/// <summary>Places the camera on its orbit around the target now.</summary>
		public void ForceUpdate()
		{
			// Unscaled delta keeps the camera's own timing, including the slow-motion countdown,
			// at real-time speed while Time.timeScale is lowered.
			float deltaTime = Time.unscaledDeltaTime;
			// Slow motion advances before the enabled check, so a disabled camera still lets time
			// return to normal.
			UpdateTime(deltaTime);
			if (!m_enabled)
				return;
			if (m_changeElapsed < m_changeTime)
				m_changeElapsed += deltaTime;
			// Example: a zoom speed of 3 reaches full zoom in about a third of a second, and
			// releasing ZoomIn eases back at the same rate.
			m_currentZoom = Mathf.Clamp01(m_currentZoom + (ZoomIn ? 1f : -1f) * m_zoomSpeed * deltaTime);
			// The loop runs backward so RemoveAt does not skip the next entry.
			for (int i = m_animations.Count - 1; i >= 0; i--)
			{
				m_animations[i].Remain -= deltaTime;
				if (m_animations[i].Remain <= 0f)
					m_animations.RemoveAt(i);
			}
			if (m_target == null || m_target.Transform == null)
				return;

			CameraSnapshot snapshot = CurrentSnapshot;
			// Following the target's rotation makes the longitude relative to the target's yaw, so
			// the camera swings round with it.
			float longitude = snapshot.FollowTargetRotation ? m_target.Transform.eulerAngles.y + snapshot.Longitude : snapshot.Longitude;
			Quaternion orbit = Quaternion.Euler(snapshot.Latitude, longitude, 0f);
			// The side shift moves the focus along the orbit's right axis, so the target sits off
			// center; the height offset is already added in SpringTargetPosition.
			Vector3 focus = SpringTargetPosition + orbit * Vector3.right * snapshot.RightShift;
			Vector3 position = focus + GetOffset(snapshot.Latitude, longitude, Distance);
			if (m_quakeRemain > 0f)
			{
				m_quakeRemain -= deltaTime;
				// Jitter is only in world x and y, scaled by power. Power resets to 0 when the
				// quake ends, so the next quake's maximum starts fresh.
				position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_quakePower;
				if (m_quakeRemain <= 0f)
					m_quakePower = 0f;
			}
			transform.position = position;
			transform.rotation = orbit;
			Camera unityCamera = UnityCamera;
			if (unityCamera != null)
				unityCamera.fieldOfView = Fov;
			HasToResetPosition = false;
		}

		private void UpdateTime(float deltaTime)
		{
			// Phases run in order: delay, then the slow rate held, then fade-out. Each phase
			// returns until it is used up, so one frame never covers two phases.
			if (m_slowDelay > 0f)
			{
				m_slowDelay -= deltaTime;
				return;
			}
			if (m_slowRemain > 0f)
			{
				m_slowRemain -= deltaTime;
				Time.timeScale = m_slowRate;
				return;
			}
			if (m_slowFadeOut > 0f)
			{
				m_slowFadeOut -= deltaTime;
				// As the fade time runs down, the scale moves from the slow rate back toward 1;
				// Clamp01 holds the slow rate until less than 1 second of fade remains. Example:
				// rate 0.3 with 0.1 left gives 0.93.
				Time.timeScale = Mathf.Lerp(1f, m_slowRate, Mathf.Clamp01(m_slowFadeOut));
				if (m_slowFadeOut <= 0f)
					Time.timeScale = 1f;
			}
		}

		#endregion
	}
}
