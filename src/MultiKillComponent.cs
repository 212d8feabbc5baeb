using UnityEngine;

/// <summary>
/// The multi-kill banner: the effect for the kill level (1 to 6) is shown with its text; the max
/// banner has an effect of its own. The banner removes itself after a while.
/// </summary>
public class MultiKillComponent : MonoBehaviour
{
	public UILabel m_descriptionLabel;
	public GameObject[] m_levelEffects;
	public GameObject m_maxEffect;
	public float m_lifeTime = 1.5f;

	public void AttachEffect(int level, string description, bool isMax)
	{
		if (m_descriptionLabel != null)
			m_descriptionLabel.text = description;
		if (m_levelEffects != null)
		{
			for (int i = 0; i < m_levelEffects.Length; i++)
				m_levelEffects[i].SetActive(!isMax && i == level - 1);
		}
		if (m_maxEffect != null)
			m_maxEffect.SetActive(isMax);
		Destroy(gameObject, m_lifeTime);
	}
}
