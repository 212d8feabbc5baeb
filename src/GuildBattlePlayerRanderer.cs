/*
 * Draws one member slot of the guild battle panel: a class portrait, a name with an optional level
 * background, and a kill and score line. GuildBattleInGameDialog fills each slot through these
 * setters, then calls SetShowType to pick the entrance or result layout.
 */
using UnityEngine;
using ServerLibrary.Packets;

public class GuildBattlePlayerRanderer : MonoBehaviour
{
	// Inspector field
	[SerializeField]
	private UISprite m_PlayerSprite;
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_ScoreLabel;

	[SerializeField]
	private LevelBackground m_levelBackground;

	public void SetPortrait(ClassID classId)
	{
		m_PlayerSprite.spriteName = UIUnitConverter.ClassIDToClassIcon(classId);
	}

	public void SetName(int level, string name)
	{
		m_NameLabel.text = name;

		if(m_levelBackground != null)
			m_levelBackground.SetData(new Level(level));
	}

	public void SetScore(long score, int killCount)
	{
		string killcountstr = UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAllKillCount);
		string scorestr = UIStringDatas.GetStringData(UIStringDatas.StringData.Point);

		// The kill count and its suffix are wrapped in an NGUI color tag that [-] closes. For
		// example, 3 kills and 1200 points give a colored "3" plus the kill suffix, a space, then
		// "1200" plus the point suffix.
		m_ScoreLabel.text = string.Format("[E22F10FF]{0}{1}[-] {2}{3}", killCount, killcountstr, score, scorestr);
	}

	public enum EShow
	{
		Entrance,
		Result,
	}

	/// <summary>
	/// Entrance hides the score and puts the name at local y 0, while Result shows the score and
	/// raises the name to y 13. In both layouts the level background moves to the name's new y.
	/// </summary>
	public void SetShowType(EShow type)
	{
		if(type == EShow.Entrance)
		{
			m_ScoreLabel.gameObject.SetActive(false);
			m_NameLabel.transform.localPosition = new Vector3(m_NameLabel.transform.localPosition.x, 0, m_NameLabel.transform.localPosition.z); 
			if(m_levelBackground != null)
				m_levelBackground.transform.localPosition = new Vector3(m_levelBackground.transform.localPosition.x, m_NameLabel.transform.localPosition.y, m_levelBackground.transform.localPosition.z);
		}
		else
		{
			m_ScoreLabel.gameObject.SetActive(true);
			m_NameLabel.transform.localPosition = new Vector3(m_NameLabel.transform.localPosition.x, 13, m_NameLabel.transform.localPosition.z);
			if(m_levelBackground != null)
				m_levelBackground.transform.localPosition = new Vector3(m_levelBackground.transform.localPosition.x, m_NameLabel.transform.localPosition.y, m_levelBackground.transform.localPosition.z);
		}
	}
}
