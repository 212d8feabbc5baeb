using UnityEngine;

/// <summary>
/// A place in a dialog that makes its prefab there when asked (renderers made on demand).
/// </summary>
public class ObjectInstantiator : MonoBehaviour
{
	public GameObject m_prefab;

	/// <summary>
	/// Makes the prefab as a child of this place and gives its T.
	/// </summary>
	public T InstantiateNow<T>() where T : Component
	{
		return NGUITools.AddChild(gameObject, m_prefab).GetComponent<T>();
	}
}
