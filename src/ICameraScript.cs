/*
 * Declares a camera controller's contract, covering position and rotation, quakes and slow motion,
 * target following, idle framing, zoom offsets, camera animations tracked by Handle, screen
 * projection helpers and the audio listener choice. A caller keeps the Handle from
 * SetCameraAnimation to stop that one animation, or calls the parameterless StopCameraAnimation.
 */
using Assets.Script.Engine;
using UnityEngine;

public interface ICameraScript
{
	Vector3 Position { get; set; }

	Quaternion Rotation { get; set; }

	bool HasToResetPosition { get; set; }

	UserControlHalt StopQuake { get; }

	void Quake(CreatureType creatureType);

	void Quake(AttackTable.CameraQuake cameraQuake);

	void QuakeAndFlashForKill();

	void ColorOverlay(Color color, bool enable);

	/// <summary>
	/// Defaults to no bone name, zero interpolation time and a targetFollowTime of -1.
	/// </summary>
	void SetTarget(ICameraTarget target, bool strongCameraTarget, string  targetBone = "", float interpolationTime = 0, float targetFollowTime = -1);

	ICameraTarget GetCurrentTarget();

	string GetCurrentTargetBoneName();

	float GetRotationY();

	float OriginalRotationY { get; }

	void Slow(float delay, float rate, float time, float fadeOutTime);

	void EndSlow();

	/// <summary>
	/// InitIdle and SetIdle take the same seven framing values, and only SetIdle adds changeTime,
	/// which defaults to 0.
	/// </summary>
	void InitIdle(float distance, float fov, float latitude, float longitude, float heightOffset, float widthOffset, bool followTargetRotation);

	void SetIdle(float distance, float fov, float latitude, float longitude, float heightOffset, float widthOffset, bool followTargetRotation, float changeTime = 0);

	CameraSnapshot Snap();

	/// <summary>
	/// Both overloads return a Handle that StopCameraAnimation(Handle) accepts; this one takes no
	/// target or bone.
	/// </summary>
	Handle SetCameraAnimation(AnimationClip clip, float fadeInTime, float fadeOutTime, CameraAnimationPriority priority, bool enableCameraLight = false, float cameraLightIntensity = 1f, bool applyCameraLightToBg = false);

	/// <summary>
	/// Every flag defaults to false, both fog bounds to 0, light intensity to 1 and casting to
	/// CameraAnimationCasting.Stay, so callers name only the values they change.
	/// </summary>
	Handle SetCameraAnimation(ICameraTarget animationTarget, string targetBoneName, AnimationClip clip, float targetFollowTime, float fadeInTime, float fadeOutTime, CameraAnimationPriority priority, bool stopUserControl = false, bool stopBattle = false, bool noDamage = false, bool stopQuake = false, bool enabledCharacterMark = false, bool enableCharacterSpeechBubble = false, bool eternalEffectEnable = false, bool changeFog = false, float fogStart = 0f, float fogEnd = 0f, bool hideWeatherEffect = false, CameraAnimationCasting casting = CameraAnimationCasting.Stay, bool enableCameraLight = false, float cameraLightIntensity = 1f, bool applyCameraLightToBg = false);

	void StopCameraAnimation(Handle handle);

	void StopCameraAnimation();

	bool ZoomIn { get; set; }

	void SetZoom(float distOffset, float fovOffset, float zoomSpeed);

	bool RideZoom { get; set; }

	void SetRideZoom(float distOffset, float fovOffset, float zoomSpeed);

	void SetCurrentFov(float fieldOfView);

	float ZoomFovOffset { get; }

	float Fov { get; }

	float FovTracingOffset { get; set; }

	float ZoomDistanceOffset { get; }

	float Distance { get; }

	float DistanceTracingOffset { get; set; }

	/// <summary>
	/// Fills both values through out parameters in a single call.
	/// </summary>
	void GetCurrentDistanceAndFov(out float distance, out float fov);

	Vector3 WorldToViewportPoint(Vector3 position);

	bool IsInScreen(Vector3 worldPos);

	float ReverseCalculateFov(Vector3 worldPos);

	float ReverseCalculateDistanceOffset(Vector3 worldPos);

	void Enable(bool isEnable);

	bool IsEnable { get; }

	Vector3 SpringTargetPosition { get; }

	AudioListenerType CurrentAudioListenerType { get; set; }

	AudioListener CurrentAudioListener { get; }

	float Logitude { get; }

	void ForceUpdate();

	void SetEnemy(ICameraTarget target);
}
