/// <summary>
/// What a kind of treasure chest can give (by its index in the chest table).
/// </summary>
public class TreasureChestRewardDialog : CloseOnClickDialog
{
	public UILabel m_nameLabel;
	public UISprite m_chestSprite;

	public void Initialize(int index)
	{
		TreasureBox_RewardInfo info = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(index);
		m_nameLabel.text = info.Box_Name;
		m_chestSprite.spriteName = info.Icon_Name;
	}
}
