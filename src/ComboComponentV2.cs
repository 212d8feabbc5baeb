using UnityEngine;

/// <summary>
/// The combo counter: the combo number with kill, execution and flurry-kill counts, shown until
/// the combo lapses (durationTime seconds without a new hit).
/// </summary>
public class ComboComponentV2 : MonoBehaviour
{
	public GameObject m_root;
	public UILabel m_comboLabel;
	public UILabel m_killLabel;
	public UILabel m_executionLabel;
	public UILabel m_flurryKillLabel;
	public GameObject m_effect;

	private float m_remainTime;

	public void SetData(int value, bool effectType, int killNumber, int executionNumber, int flurryKillNumber, float durationTime)
	{
		Root.SetActive(true);
		m_comboLabel.text = value.ToString();
		if (m_killLabel != null)
			m_killLabel.text = killNumber.ToString();
		if (m_executionLabel != null)
			m_executionLabel.text = executionNumber.ToString();
		if (m_flurryKillLabel != null)
			m_flurryKillLabel.text = flurryKillNumber.ToString();
		if (m_effect != null)
			m_effect.SetActive(effectType);
		m_remainTime = durationTime;
	}

	private GameObject Root { get { return m_root != null ? m_root : gameObject; } }

	void Update()
	{
		if (m_remainTime <= 0f)
			return;
		m_remainTime -= Time.deltaTime;
		if (m_remainTime <= 0f)
			Root.SetActive(false);
	}
}
