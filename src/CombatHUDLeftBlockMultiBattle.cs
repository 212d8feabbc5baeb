using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The left block of the battles between players: the players met (by NetID), who fell to whom,
/// and the score board.
/// </summary>
public class CombatHUDLeftBlockMultiBattle : CombatHUDLeftBlockBase
{
	public PartyScoreContainer m_partyScoreContainer;
	public UILabel m_deadInfoLabel;

	readonly Dictionary<int, CreatureInfo> m_creatures = new Dictionary<int, CreatureInfo>();

	public PartyScoreContainer GetPartyScoreContainer
	{
		get { return m_partyScoreContainer; }
	}

	public void AddCreatureInfo(CreatureInfo creatureInfo)
	{
		m_creatures[creatureInfo.NetID.RawValue] = creatureInfo;
	}

	/// <summary>
	/// Null for a player not met.
	/// </summary>
	public CreatureInfo GetCreatureInfo(NetID id)
	{
		CreatureInfo info;
		return m_creatures.TryGetValue(id.RawValue, out info) ? info : null;
	}

	public string GetCreatureName(NetID id)
	{
		CreatureInfo info = GetCreatureInfo(id);
		return info != null ? info.CreatureName : string.Empty;
	}

	/// <summary>
	/// Shows who struck whom down.
	/// </summary>
	public void SetDeadInfo(NetID deadCreatureId, NetID attackerId)
	{
		m_deadInfoLabel.text = GetCreatureName(attackerId) + " > " + GetCreatureName(deadCreatureId);
	}
}
