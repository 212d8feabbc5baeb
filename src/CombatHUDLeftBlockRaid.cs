/*
 * SetPartyData fills one row by index and stores the member's raw NetID in m_rowIDs under the same
 * index. OnButtonClick maps the clicked object back to its row and passes that stored ID to the
 * click callback. Only the callback from the most recent SetPartyData call is kept.
 */
using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The left block of the party battles: one row a party member (rank, class, level, name, health
/// and damage dealt); a click on a row reports the member.
/// </summary>
public class CombatHUDLeftBlockRaid : CombatHUDLeftBlockBase
{
	[Serializable]
	public class PartyRow
	{
		public GameObject root;
		public UILabel rankLabel;
		public UISprite classIcon;
		public UILabel levelLabel;
		public UILabel nameLabel;
		public UIProgressBar hpBar;
		public UILabel damageLabel;
		public GameObject myselfMark;
		public GameObject targetMark;
		public UIButton button;
	}

	public PartyRow[] m_rows = new PartyRow[0];

	/// <summary>
	/// Holds the raw NetID per row index, so a click can report the member shown on that row.
	/// </summary>
	readonly int[] m_rowIDs = new int[8];
	Action<int> m_onClick;

	public void SetPartyData(int rendererIndex, NetID uniqueID, bool visible, bool isMySelf, bool isTarget, int rank, int jobType, int level, string characterName, float hpValue, int damage, Action<int> onClick)
	{
		// An index outside the rows is ignored; nothing is stored and the callback is not
		// replaced.
		if (rendererIndex < 0 || rendererIndex >= m_rows.Length)
		{
			return;
		}
		PartyRow row = m_rows[rendererIndex];
		// Each call replaces the callback for every row, so the last caller's callback handles all
		// clicks.
		m_onClick = onClick;
		m_rowIDs[rendererIndex] = uniqueID.RawValue;
		row.root.SetActive(visible);
		row.rankLabel.text = rank.ToString();
		row.classIcon.spriteName = UIDefines.ClassIDToSpriteName(jobType);
		row.levelLabel.text = level.ToString();
		row.nameLabel.text = characterName;
		row.hpBar.value = hpValue;
		row.damageLabel.text = damage.ToString();
		row.myselfMark.SetActive(isMySelf);
		row.targetMark.SetActive(isTarget);
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_rows.Length; i++)
		{
			// The clicked object is compared with every row's button, and a match reports that
			// row's stored ID.
			if (target == m_rows[i].button.gameObject && m_onClick != null)
			{
				m_onClick(m_rowIDs[i]);
			}
		}
	}
}
