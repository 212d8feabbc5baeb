using System;
using UnityEngine;

/// <summary>
/// The loot that a boss dropped, shown for a moment with its icon and name; endAction runs when it
/// has faded.
/// </summary>
public class LootingWindow : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_nameLabel;
	public float m_showTime = 2f;

	Action m_endAction;

	public void setData(ItemInfo item, Action endAction)
	{
		Show(item.IconID, item.Name, endAction);
	}

	public void setData(Garneto.RewardInfo rewardInfo, Action endAction)
	{
		Show(rewardInfo.IconURL, rewardInfo.Name, endAction);
	}

	void Show(string iconURL, string name, Action endAction)
	{
		m_icon.SetTextureName(iconURL);
		m_nameLabel.text = name;
		m_endAction = endAction;
		fadeOutEffect(m_showTime);
	}

	protected override void DisposeImplement()
	{
		if (m_endAction != null)
		{
			m_endAction();
		}
		base.DisposeImplement();
	}
}
