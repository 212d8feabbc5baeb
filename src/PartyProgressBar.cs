/*
 * Fills one raid ranking row with a party member's rank, name, level, damage percent and HP bar,
 * styling the local player's row differently. SetPartyData sets every field from its arguments and
 * stores the index and callback that onMouseClick passes back when the row is clicked.
 */
using UnityEngine;

using System;

using Assets.Script.Engine;

public class PartyProgressBar : MonoBehaviour
{
	public UISprite _backImage;
	public UISprite _lookIcon;
	public UISprite _hpSprite;

	public UILabel _characterRanking;
	public UILabel _characterNameLabel;
	public UILabel _damageLabel;
	public UILabel m_levelLabel;

	public UIProgressBar _progressBar;

	int _rendererIndex;

	UIButton _rendererButton;

	// 내 자신 캐릭터
	Color m_gradientTopMyself = new Color(1.0f, 0.9568f, 0.3764f);
	Color m_gradientBottomMyself = new Color(1.0f, 0.596f, 0.0f);

	// 다른 플레이어
	Color m_gradientTopOther = new Color(1.0f, 1.0f, 1.0f);
	Color m_gradientBottomOther = new Color(0.7019f, 0.7019f, 0.7019f);

	public Action<int> _returnAction;

	public void SetPartyData(bool _visible, bool isMySelf, bool isTarget, int rank, int _index, int _jobType, int _level, string _characterNickName, float _hpValue, int _damage, Action<int> _returnFunction)
	{
		_rendererButton = transform.GetComponent<UIButton>();

		gameObject.SetActive(_visible);

		_lookIcon.gameObject.SetActive(isMySelf);

		_backImage.spriteName = isMySelf ? "Raid_Ranking_bg02" : "Raid_Ranking_bg";

		// The row button is enabled only when HP is zero or below.
		_rendererButton.enabled = _hpValue <= 0 ? true : false;

		_rendererIndex = _index;

		_characterRanking.text = rank.ToString();

		_characterNameLabel.text = _characterNickName;

		// Levels above the table's max class level show only the excess with a different bottom
		// gradient: if the table value were 60, level 65 would read Lv. 5.
		if (_level > FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)
		{
			m_levelLabel.gradientTop = Color.white;
			m_levelLabel.gradientBottom = new Color(1.0f, 206 / 255.0f, 0);
			m_levelLabel.text = "Lv. " + (_level - FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value);
		}
		else
		{
			m_levelLabel.gradientTop = Color.white;
			m_levelLabel.gradientBottom = Color.white;
			m_levelLabel.text = "Lv. " + _level;
		}

		_damageLabel.text = _damage + "%";

		_progressBar.value = _hpValue;

		// This runs after the isMySelf toggle above, so the icon's final visibility follows
		// isTarget.
		_lookIcon.gameObject.SetActive(isTarget);

		_returnAction = _returnFunction;

		_damageLabel.applyGradient = isMySelf;

		_characterNameLabel.applyGradient = isMySelf;

		_characterRanking.gradientTop = isMySelf ? m_gradientTopMyself : m_gradientTopOther;
		_characterRanking.gradientBottom = isMySelf ? m_gradientBottomMyself : m_gradientBottomOther;
	}

	void onMouseClick(GameObject _value)
	{
		_returnAction(_rendererIndex);
	}
}
