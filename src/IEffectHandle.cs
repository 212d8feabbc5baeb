/*
 * Declares control over a spawned effect: destroying it, killing its particles, changing timer,
 * particle or effect speed, moving it, and showing or hiding it.
 */
using UnityEngine;

public interface IEffectHandle
{
	void Destroy(bool destroyNow = false);

	bool TryKillAllParticles();

	void ChangeTimerDestructSpeed(float animationSpeed);

	void ChangeParticlesSpeed(float animationSpeed);

	void ChangeEffectsSpeed(float animationSpeed);

    bool ActiveSelf { get; }

	Vector3 Position { get; set; }

	Quaternion Rotation { get; set; }

	void SetActive(bool active);

	void Hide(bool hide);
	
	GameObject EffectInstance { get; }
}
