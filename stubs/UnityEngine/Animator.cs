// Stand-in for the Unity engine: Animator, the state machine player; a state has no length, so
// it is over as soon as it plays. Parameters are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public AnimatorCullingMode cullingMode;
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		public void Play(string stateName)
		{
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
		}

		public void SetFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		/// <summary>normalizedTime 1: the (blank) state has played through.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(1f);
		}
	}
}
