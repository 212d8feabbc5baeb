using UnityEngine;

/// <summary>The radial blur of the camera during fast moves, at a strength from 0 to 1.</summary>
public class MotionBlur : MonoBehaviour
{
	public float m_amount;

	public void SetAmount(float amount)
	{
		m_amount = Mathf.Clamp01(amount);
	}
}
