using UnityEngine;

/// <summary>
/// A buy dialog whose count the plus and minus buttons change and whose buy button hands the
/// count on (PassTicketBuyDialog, SkillPointBuyDialog).
/// </summary>
public class PlusMinusBuyDialog : DialogComponent
{
	public UILabel m_countLabel;
	public UIButton m_plusButton;
	public UIButton m_minusButton;
	public UIButton m_buyButton;

	protected int m_count;
}
