using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One royal rank in the rank list: its icon, name, the experience from the rank before, whether
/// the player has reached it, and the button that picks its skill (SkillButtonClick gets the
/// rank).
/// </summary>
public class RoyalRankRenderer : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_nameLabel;
	public UILabel m_expLabel;
	public UILabel m_skillNameLabel;
	public UIButton m_skillButton;
	public GameObject m_reachedMark;

	public Action<int> SkillButtonClick;

	RoyalRankInfo m_info;

	public void SetData(RoyalRankInfo info, int currentRoyalRank, int preRequiredExp)
	{
		m_info = info;
		m_icon.SetTextureName(info.IconURL);
		m_nameLabel.text = info.Name;
		m_expLabel.text = preRequiredExp + " ~ " + info.NextLevelExp;
		m_skillNameLabel.text = info.SkillName1;
		bool reached = currentRoyalRank >= info.Rank;
		m_reachedMark.SetActive(reached);
		// The skill of the rank in use is not picked again.
		m_skillButton.isEnabled = reached && info.Rank != Engine.Instance.RoyalRankSkillIndex;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_skillButton.gameObject && SkillButtonClick != null)
		{
			SkillButtonClick(m_info.Rank);
		}
	}
}
