using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One row of a ranking list: rank, class icon, name, level and score, or the clear time. A click
/// on the row selects it (OnShowCharacter); the info button, or the row where nothing selects,
/// asks for the character's details.
/// </summary>
public class RankingRenderer : MonoBehaviour
{
	public enum DisplayType
	{
		Ranking,
		ClearTime,
		UnitedRanking,
	}

	public UILabel m_rankingLabel;
	public UILabel m_nameLabel;
	public UILabel m_scoreLabel;
	public UISprite m_classIcon;
	public LevelBackground m_levelBackground;
	public UIButton m_infoButton;
	public GameObject SelectedEffectObject;
	public GameObject m_myMark;

	public RankType rankType;

	public Action<CharacterData, RankingRenderer> OnShowCharacter;

	CharacterData m_data;
	Action<UserID, ClassID> m_onShowInfo;

	/// <summary>
	/// showInfoButton shows the button that asks for the details (onShowInfo); highlightMine marks
	/// the player's own row; rankOffset is added to the rank shown.
	/// </summary>
	public void SetData(CharacterData data, Action<UserID, ClassID> onShowInfo, DisplayType type, bool showInfoButton, bool highlightMine = false, int rankOffset = 0)
	{
		m_data = data;
		m_onShowInfo = onShowInfo;
		m_rankingLabel.text = data.Rangking < 0 ? "-" : (data.Rangking + rankOffset).ToString();
		m_nameLabel.text = data.m_creatureName;
		m_scoreLabel.text = type == DisplayType.ClearTime ? data.Time : data.CharacterPoint;
		m_classIcon.spriteName = data.IconURL;
		m_levelBackground.SetData(data.m_level);
		m_infoButton.gameObject.SetActive(showInfoButton && onShowInfo != null);
		m_myMark.SetActive(highlightMine && data.IsMine);
		SelectedEffectObject.SetActive(false);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target != m_infoButton.gameObject && OnShowCharacter != null)
		{
			OnShowCharacter(m_data, this);
		}
		else if (m_onShowInfo != null)
		{
			m_onShowInfo(m_data.UserId, m_data.ClassID);
		}
	}

	public void Dispose()
	{
		Destroy(gameObject);
	}
}
