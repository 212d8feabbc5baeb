/// <summary>
/// The rewards of a world map region; setting worldMapCategory shows that region's.
/// </summary>
public class WorldMapRewardDialog : CloseOnClickDialog
{
	public UILabel m_categoryLabel;
	public UILabel m_levelLabel;

	MapInfoKey m_worldMapCategory;

	public MapInfoKey worldMapCategory
	{
		get { return m_worldMapCategory; }
		set
		{
			m_worldMapCategory = value;
			m_categoryLabel.text = value.Category.ToString();
			m_levelLabel.text = value.MapLevel.ToString();
		}
	}
}
