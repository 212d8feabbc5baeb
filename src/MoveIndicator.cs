using UnityEngine;

/// <summary>The arrow on the HUD that points where the player is moving.</summary>
public class MoveIndicator : MonoBehaviour
{
	public Transform m_arrow;

	public bool Enabled
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>Places the indicator at (x, y) in UI units and turns its arrow by rotation degrees.</summary>
	public void SetRotation(int x, int y, float rotation)
	{
		transform.localPosition = new Vector3(x, y, 0f);
		Transform arrow = m_arrow != null ? m_arrow : transform;
		arrow.localRotation = Quaternion.Euler(0f, 0f, rotation);
	}
}
