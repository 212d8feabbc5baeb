using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// The mark over a creature's head: its name (in the color of its kind, with the royal rank
/// icon), title, guild name and emblem, hp bar, and the arrow at the screen edge that points to
/// it when it is out of sight.
/// </summary>
public class CharacterMark : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UILabel m_titleLabel;
	public UILabel m_guildLabel;
	public UISprite m_royalRankIcon;
	public UIProgressBar m_hpBar;
	public GameObject m_nameRoot;
	public GameObject m_indicator;

	public CreatureType CreatureType { get; private set; }
	public GuildEmblemMiniInfo GuildMarkInfo { get; private set; }
	public float HpPercent { get; private set; }

	public void SetType(CreatureType creatureType)
	{
		CreatureType = creatureType;
	}

	public void SetVisibleStatus(bool nameVisible, bool hpBarVisible)
	{
		SetVisibleNameMark(nameVisible);
		SetVisibleHpBar(hpBarVisible);
	}

	public void SetVisibleNameMark(bool visible)
	{
		if (m_nameRoot != null)
			m_nameRoot.SetActive(visible);
	}

	public void SetVisibleHpBar(bool visible)
	{
		if (m_hpBar != null)
			m_hpBar.gameObject.SetActive(visible);
	}

	public void SetNameLabelColor(Color color)
	{
		if (m_nameLabel != null)
			m_nameLabel.color = color;
	}

	/// <summary>The name; a royal rank of 0 or less shows no rank icon.</summary>
	public void SetNameMark(string name, int royalRank)
	{
		if (m_nameLabel != null)
			m_nameLabel.text = name;
		if (m_royalRankIcon != null)
			m_royalRankIcon.gameObject.SetActive(royalRank > 0);
	}

	public void SetTitleLabel(string title)
	{
		if (m_titleLabel == null)
			return;
		m_titleLabel.text = title ?? string.Empty;
		m_titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(title));
	}

	public void SetRoyalRankIcon(string iconURL)
	{
		if (m_royalRankIcon == null)
			return;
		m_royalRankIcon.spriteName = iconURL;
		m_royalRankIcon.gameObject.SetActive(!string.IsNullOrEmpty(iconURL));
	}

	public void SetGuildLabel(string guildName, string guildMark)
	{
		if (m_guildLabel != null)
			m_guildLabel.text = string.IsNullOrEmpty(guildName) ? string.Empty : "<" + guildName + ">";
	}

	public void SetGuildMarkLabel(GuildEmblemMiniInfo markInfo)
	{
		GuildMarkInfo = markInfo;
	}

	public void SetGuildChangeLabel(string guildName, string guildMark)
	{
		SetGuildLabel(guildName, guildMark);
	}

	public void SetGuildChangeMarkLabel(GuildEmblemMiniInfo markInfo)
	{
		SetGuildMarkLabel(markInfo);
	}

	/// <summary>The guild flag of the local player is drawn over the others'.</summary>
	public void SetGuildFlagDepth(bool isMySelf)
	{
		if (m_guildLabel != null)
			m_guildLabel.depth = isMySelf ? 10 : 0;
	}

	public void SetHpPercent(float hpRate)
	{
		HpPercent = hpRate;
		if (m_hpBar != null)
			m_hpBar.value = hpRate;
	}

	public void ShowIndicator(bool visible, Vector3 uiPosition, float rotation)
	{
		if (m_indicator == null)
			return;
		m_indicator.SetActive(visible);
		if (!visible)
			return;
		m_indicator.transform.localPosition = uiPosition;
		m_indicator.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
	}
}
