using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Plays the animator of an effect at the effect's speed.</summary>
	public class EffectAnimatorSpeedControl : MonoBehaviour
	{
		public void ChangeSpeed(float speed)
		{
			Animator animator = GetComponent<Animator>();
			if (animator != null)
				animator.speed = speed;
		}
	}
}
