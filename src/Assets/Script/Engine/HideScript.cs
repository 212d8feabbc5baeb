using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Marks a part of a pooled effect that users switch off; the pool switches it on again on reuse.</summary>
	public class HideScript : MonoBehaviour
	{
	}
}
