using System;
using ServerLibrary.Packets;

/// <summary>
/// The results of clearing stages with pass tickets: the tickets used and what each run gave
/// (experience and gold, summed). onCheckBetterEquipItem runs on close, to offer better items
/// found.
/// </summary>
public class PassRewardDialog : CloseOnClickDialog
{
	public UILabel m_ticketCountLabel;
	public UILabel m_expLabel;
	public UILabel m_goldLabel;

	Action m_onClose;

	public void SetData(int ticketCount, ExtinctStageConfirmPacket[] datas, Action onCheckBetterEquipItem)
	{
		m_onClose = onCheckBetterEquipItem;
		m_ticketCountLabel.text = ticketCount.ToString();
		long exp = 0;
		long gold = 0;
		foreach (ExtinctStageConfirmPacket data in datas)
		{
			exp += data.WinExp.RawValue;
			gold += data.RewardGold.RawValue;
		}
		m_expLabel.text = exp.ToString();
		m_goldLabel.text = gold.ToString();
	}

	protected override void DisposeImplement()
	{
		if (m_onClose != null)
		{
			m_onClose();
		}
		base.DisposeImplement();
	}
}
