using UnityEngine;

/// <summary>
/// A number (or a word) that pops up where a creature was hit and floats away: damage in the
/// color of the side hit, bigger for criticals.
/// </summary>
public class DamageMark : MonoBehaviour
{
	public UILabel m_label;
	public float m_lifeTime = 1f;
	public float m_riseSpeed = 1f;

	private float m_elapsedTime;
	private float m_speed = 1f;

	public string Text { get; private set; }
	public bool IsCritical { get; private set; }

	public void setData(bool isCritical, string text, bool isEnemy, Vector3 worldPosition, float scale, bool isMiss)
	{
		IsCritical = isCritical;
		Show(text, worldPosition);
		if (m_label != null)
			m_label.color = isMiss ? Color.white : isEnemy ? Color.yellow : Color.red;
		transform.localScale = Vector3.one * scale * (isCritical ? 1.5f : 1f);
	}

	/// <summary>A message at the place, floating at the speed given.</summary>
	public void setData(string contents, Vector3 worldPosition, bool isCritical, float speed)
	{
		IsCritical = isCritical;
		m_speed = speed;
		Show(contents, worldPosition);
	}

	/// <summary>A gain (healing, points) shown at the place.</summary>
	public void SetData(int value, Vector3 worldPosition)
	{
		Show("+" + value, worldPosition);
		if (m_label != null)
			m_label.color = Color.green;
	}

	private void Show(string text, Vector3 worldPosition)
	{
		Text = text;
		m_elapsedTime = 0f;
		transform.position = worldPosition;
		if (m_label != null)
			m_label.text = text;
	}

	private void Update()
	{
		m_elapsedTime += Time.deltaTime * m_speed;
		transform.position += Vector3.up * m_riseSpeed * Time.deltaTime * m_speed;
		if (m_elapsedTime >= m_lifeTime)
			Destroy(gameObject);
	}
}
