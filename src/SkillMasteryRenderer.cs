using System;
using UnityEngine;

/// <summary>
/// One skill mastery in the skill dialog's list: its slot, name, text and the skill points it
/// takes; its button learns it (while it is not learned and the points are there).
/// </summary>
public class SkillMasteryRenderer : MonoBehaviour
{
	public UILabel m_slotLabel;
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UILabel m_spLabel;
	public UIButton m_learnButton;
	public UILabel m_learnedLabel;

	SkillMasteryTable.SkillMasteryData m_data;
	Action<SkillMasteryTable.SkillMasteryData> m_onLearn;

	public void SetData(SkillMasteryTable.SkillMasteryData data, bool learned, bool canLearn, Action<SkillMasteryTable.SkillMasteryData> onLearn)
	{
		m_data = data;
		m_onLearn = onLearn;
		m_slotLabel.text = data.Mastery_Type_Name;
		m_nameLabel.text = data.Mastery_Name;
		m_descLabel.text = data.Mastery_Desc;
		m_spLabel.text = "SP " + data.Require_SP;
		m_learnedLabel.text = learned ? UIStringDatas.GetStringData(UIStringDatas.StringData.SkillLearned) : string.Empty;
		m_learnButton.isEnabled = !learned && canLearn;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_learnButton.gameObject && m_onLearn != null)
		{
			m_onLearn(m_data);
		}
	}
}
