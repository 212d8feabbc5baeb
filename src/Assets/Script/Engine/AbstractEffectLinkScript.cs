using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A script on an effect that ties the effect to the creature it is attached to and to an
	/// other transform (a beam's end, a chain's far side); unlinked when the effect is returned.
	/// </summary>
	public abstract class AbstractEffectLinkScript : MonoBehaviour
	{
		public abstract void Link(Transform owner, Transform other);

		public abstract void Unlink();
	}
}
