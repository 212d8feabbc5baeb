/// <summary>
/// Announces the raid of an exploration zone.
/// </summary>
public class ExplorationRaidPopupDialog : CloseOnClickDialog
{
	public UILabel m_zoneLabel;

	int m_zoneID;

	public int zoneID
	{
		get { return m_zoneID; }
		set
		{
			m_zoneID = value;
			m_zoneLabel.text = value.ToString();
		}
	}
}
