using UnityEngine;

/// <summary>
/// An equipment set: its name, the parts worn (by equip index) and the effect of each count of
/// parts.
/// </summary>
public class SetInfoDialog : DialogComponent
{
	public UILabel m_nameLabel;
	public UILabel[] m_effectLabels;
	public GameObject[] m_partMarks;

	public void SetData(ItemPrefixType type, string prefixName, int[] currentPartsEquipIndex, string[] effectDesc, bool isEquip)
	{
		gameObject.SetActive(true);
		m_nameLabel.text = prefixName;
		for (int i = 0; i < m_effectLabels.Length; i++)
		{
			bool shown = i < effectDesc.Length;
			m_effectLabels[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_effectLabels[i].text = effectDesc[i];
			}
		}
		for (int i = 0; i < m_partMarks.Length; i++)
		{
			m_partMarks[i].SetActive(isEquip && System.Array.IndexOf(currentPartsEquipIndex, i) >= 0);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		gameObject.SetActive(false);
	}
}
