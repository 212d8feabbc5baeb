using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Celebrates a growth: a kingdom stone's new level (with the experience bar from the old amount to
/// the new one) or a new royal rank. OnConfirmEvent runs on close.
/// </summary>
public class GrownSuccessDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_nameLabel;
	public UILabel m_levelLabel;
	public UIProgressEx m_expBar;

	public Action OnConfirmEvent;

	public void SetData(KingdomStoneTableInfo tableInfo, int itemLevel, float newLevelExp = 0, float oldLevelExp = 0)
	{
		m_icon.SetTextureName(tableInfo.IconURL);
		m_nameLabel.text = tableInfo.Name;
		m_levelLabel.text = itemLevel.ToString();
		m_expBar.value = oldLevelExp;
		m_expBar.PlayProgress(1f, oldLevelExp, newLevelExp);
	}

	public void SetData(RoyalRankInfo rankInfo)
	{
		m_icon.SetTextureName(rankInfo.IconURL);
		m_nameLabel.text = rankInfo.Name;
		m_levelLabel.text = rankInfo.Rank.ToString();
		m_expBar.gameObject.SetActive(false);
	}

	public void OnButtonClick(GameObject target)
	{
		if (OnConfirmEvent != null)
		{
			OnConfirmEvent();
		}
		fadeOutEffect(0f);
	}
}
