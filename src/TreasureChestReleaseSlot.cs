using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One slot where a treasure chest opens: the chest in it (if any), or the lock of a slot not yet
/// opened.
/// </summary>
public class TreasureChestReleaseSlot : MonoBehaviour
{
	public UISprite m_chestSprite;
	public UILabel m_remainTimeLabel;
	public GameObject m_lockObject;
	public GameObject m_emptyObject;

	public void Init(TreasureChestDialog dialog, int slotIndex, TreasureBoxItem item, bool unlocked)
	{
		m_lockObject.SetActive(!unlocked);
		m_emptyObject.SetActive(unlocked && item == null);
		m_chestSprite.gameObject.SetActive(item != null);
		if (item != null)
		{
			m_chestSprite.spriteName = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(item._ItemTableID).Icon_Name;
			m_remainTimeLabel.text = System.TimeSpan.FromSeconds(item._RemainTime).ToString();
		}
	}
}
