using UnityEngine;

/// <summary>The banner shown when a groggy attack succeeds or fails; it goes after its time.</summary>
public class GroggyAttackSuccess : MonoBehaviour
{
	public UILabel m_label;

	private float m_remainTime;

	public string Desc { get; private set; }

	public void SetData(string desc, float time)
	{
		Desc = desc;
		m_remainTime = time;
		if (m_label != null)
			m_label.text = desc;
	}

	private void Update()
	{
		m_remainTime -= Time.deltaTime;
		if (m_remainTime <= 0f)
			Destroy(gameObject);
	}
}
