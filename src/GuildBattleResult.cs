using ServerLibrary.Packets;
using UnityEngine;

/// <summary>The result panel of a guild battle: ranking, guild score, own score and rewards.</summary>
public class GuildBattleResult : MonoBehaviour
{
	public UILabel m_rankingLabel;
	public UILabel m_scoreLabel;
	public UILabel m_myScoreLabel;
	public UILabel m_goldLabel;
	public UILabel m_guildPointLabel;

	public void SetData(int ranking, long score, long myScore, Gold gold, int guildPoint)
	{
		m_rankingLabel.text = ranking.ToString();
		m_scoreLabel.text = Util.GetCurrencyFormat(score);
		m_myScoreLabel.text = Util.GetCurrencyFormat(myScore);
		m_goldLabel.text = Util.GetCurrencyFormat(gold.RawValue);
		m_guildPointLabel.text = Util.GetCurrencyFormat(guildPoint);
	}
}
