// Stand-in for NGUI: UICenterOnChild, which brings a child of a scroll view to its centre and
// reports it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	/// <summary>Centres on the target at once and calls onCenter with it.</summary>
	public void CenterOn(Transform target)
	{
		if (onCenter != null)
			onCenter(target != null ? target.gameObject : null);
	}
}
