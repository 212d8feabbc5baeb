using ServerLibrary.Packets;

/// <summary>
/// One ranker as the ranking lists show them, made from a free-for-all ranker or a weekly ranker.
/// CharacterPoint is the score as text, "-1" when there is none.
/// </summary>
public class CharacterData
{
	public UserID UserId;
	public ClassID ClassID;
	public int Rangking;
	public int League;
	public int InfinityTowerLevel;
	public string CharacterInfo;
	public string Time;
	public string IconURL;
	public string CharacterPoint;
	public int CheerCount;
	public Level m_level;
	public string m_creatureName;
	public bool IsMine;

	public CharacterData(FreeForAllRankerInfo info, bool isMine)
	{
		UserId = info.UserId;
		ClassID = info.ClassID;
		Rangking = info.Ranking;
		CharacterInfo = info.Name;
		Time = string.Empty;
		IconURL = UIDefines.ClassIDToSpriteName(info.ClassID.RawValue);
		CharacterPoint = info.RankScore.ToString();
		m_level = info.Level;
		m_creatureName = info.CreatureName;
		IsMine = isMine;
	}

	/// <summary>
	/// index is the ranker's place in the list received.
	/// </summary>
	public CharacterData(LastWeekTotalRankerInfo info, string spriteName, int index, bool isMine)
	{
		UserId = info.UserID;
		ClassID = info.ClassID;
		Rangking = info.Ranking;
		InfinityTowerLevel = info.InfinityTowerLevel;
		CharacterInfo = info.UserName;
		Time = System.TimeSpan.FromSeconds(info.PlayTime).ToString();
		IconURL = spriteName;
		CharacterPoint = info.RankScore.ToString();
		CheerCount = info.CheerCount;
		m_level = new Level(info.Level);
		m_creatureName = info.CreatureName;
		IsMine = isMine;
	}
}
