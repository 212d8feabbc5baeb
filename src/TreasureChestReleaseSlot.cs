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
			// The time left, as the chests' list shows their opening times: whole hours, or minutes below one.
			m_remainTimeLabel.text = item._RemainTime >= 3600 ? item._RemainTime / 3600 + UIStringDatas.GetStringData(UIStringDatas.StringData.TxtLabelHour)
				: item._RemainTime / 60 + UIStringDatas.GetStringData(UIStringDatas.StringData.TxtLabelMin);
		}
	}
}
