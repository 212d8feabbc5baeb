using UnityEngine;

/// <summary>
/// Holds a 3D model shown inside a dialog, under its container.
/// </summary>
public class UIModelController : MonoBehaviour
{
	[SerializeField]
	Transform m_container;

	public Vector3 ContainerPosition
	{
		get { return m_container.localPosition; }
		set { m_container.localPosition = value; }
	}

	public void Attach(GameObject model)
	{
		model.transform.parent = m_container;
	}
}
