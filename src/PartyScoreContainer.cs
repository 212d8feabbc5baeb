/*
 * Keeps a fixed pool of eight score rows under a UIGrid and refreshes them from free-for-all or
 * guild-battle score packets. Awake creates the hidden rows; OnStartItemSetting fills them one by
 * one with placeholder data, and the two SetAllItemList methods rewrite them in the order of the
 * score array, one visible row per entry. m_membersInfo maps each NetID to its kill count, score,
 * dead flag and the row index it was last drawn in, which OnSetDeed uses to find the row to
 * darken. Creature names and info come from the CombatHUDLeftBlockMultiBattle on the parent
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Script.Engine;

public class PartyScoreContainer : MonoBehaviour {

	public struct Scores
	{
		public ServerLibrary.Packets.GuildID GuildID;
		public long RankScore;
	}

	private class ItemInfo
	{
		public ItemInfo( GameObject gameObject, PartyScoreItem partyScoreItem) 
		{
			GameObject = gameObject;
			PartyScoreItem = partyScoreItem;
		}

		public GameObject GameObject { get; private set; }
		public PartyScoreItem PartyScoreItem { get; private set; }
	}

	public class MemberInfo
	{
		public ServerLibrary.Packets.NetID NetID;
		public int itemNumber;
		public int RankCount = 0;
		public int KillCount = 0;
		public long RankScore = 0;
		public string Name;
		public bool isDeed = false;

		// 캐릭터 정보
		public ServerLibrary.Packets.CreatureInfo info;

		// sampleID
		public int sampleId;
	}

	public UIGrid uiGrid;

	public GameObject itemObj;

	CombatHUDLeftBlockMultiBattle m_combatHudLeftBlock;

	readonly List< ItemInfo > m_itemList = new List<ItemInfo>();

	readonly Dictionary<ServerLibrary.Packets.NetID, MemberInfo> m_membersInfo = new Dictionary<ServerLibrary.Packets.NetID, MemberInfo>();
	
	int m_itemObjTotal = 0;
	/// <summary>
	/// Next row index for OnStartItemSetting; it only increases, so that method can be called at
	/// most eight times.
	/// </summary>
	int count = 0;

	void Awake()
	{
		// The parent must carry CombatHUDLeftBlockMultiBattle, which later supplies creature names
		// and info.
		m_combatHudLeftBlock = transform.parent.GetComponent<CombatHUDLeftBlockMultiBattle>() as CombatHUDLeftBlockMultiBattle;
		m_itemObjTotal = 8;
		for (int i = 0; i < m_itemObjTotal; i++)
		{
			GameObject gameObject = NGUITools.AddChild(this.uiGrid.gameObject, this.itemObj);
			gameObject.name = i.ToString();

			ItemInfo itemInfo = new ItemInfo( gameObject, gameObject.GetComponent<PartyScoreItem>() );
			m_itemList.Add(itemInfo);
			m_itemList[i].GameObject.SetActive(false);
		}
    }

	public void Init()
	{
		OnClear();
	}
	/// <summary>
	/// Both combat types fill the row the same way: rank "-", zero kills and score, and not dead.
	/// </summary>
	public void OnStartItemSetting( ServerLibrary.Packets.CreatureInfo creatureInfo )
	{
		if( Assets.Script.Engine.Engine.Instance.CombatType == CombatType.FreeForAll )
		{
			m_itemList[count].PartyScoreItem.onSetData("-", 0, 0, creatureInfo );
		}
		else
		{
			m_itemList[count].PartyScoreItem.onSetData("-", 0, 0, creatureInfo );
		}
		m_itemList[count].PartyScoreItem.onSetDeed( false );
		m_itemList[count].GameObject.SetActive( true );
		count++;
	}
	public void OnSetAllItemList( ServerLibrary.Packets.FreeForAllScore[] scores)
	{
		// Ranks follow array order and share a number on equal scores, then skip: scores 500, 500,
		// 300 give ranks 1, 1, 3, because rankStart moves to i + 1 only when the score changes.
		long nowScore = -1;
		int rankStart = 0;

		for (int i = 0; i < m_itemList.Count; i++)
		{
			if( i < scores.Length )
			{
				m_itemList[i].GameObject.SetActive( true );
				
				// 멤버에 넣어줌
				bool isContains = m_membersInfo.ContainsKey( scores[i].NetID );
				// A NetID seen for the first time gets an entry, named from PlayerInfo for the
				// local player or from the HUD block for others.
				if( !isContains )
				{
					MemberInfo temp = new MemberInfo();

					temp.NetID = scores[i].NetID;
					temp.isDeed = false;
					if( temp.NetID == Assets.Script.Engine.Engine.Instance.Player.NetID )
						temp.Name = Assets.Script.Engine.Engine.Instance.PlayerInfo.CreatureName;
					else 
						temp.Name = m_combatHudLeftBlock.GetCreatureName( scores[i].NetID );
					m_membersInfo.Add( scores[i].NetID, temp );
				}

				m_membersInfo[scores[i].NetID].KillCount = scores[i].KillCount;
				m_membersInfo[scores[i].NetID].RankScore = scores[i].RankScore;

				// The stored dead flag is reapplied because this row may now show a different
				// member than before.
				bool oldDeedChk = m_membersInfo[scores[i].NetID].isDeed;			

				if(nowScore != scores[i].RankScore)
				{
					rankStart = i + 1;
					nowScore = scores[i].RankScore;
				}
				
				m_itemList[i].PartyScoreItem.onSetData(rankStart.ToString(), scores[i].KillCount, scores[i].RankScore, m_combatHudLeftBlock.GetCreatureInfo( scores[i].NetID ));
				m_itemList[i].PartyScoreItem.onSetDeed( oldDeedChk );
				// Remembered so OnSetDeed can reach this member's row.
				m_membersInfo[scores[i].NetID].itemNumber = i;
			}
			else
			{
				m_itemList[i].GameObject.SetActive( false );
			}
		}
	}

	// 길드전
	public void OnGuildSetAllItemList( ServerLibrary.Packets.GuildMemberScore[] scores)
	{
		// Same ranking and row logic as OnSetAllItemList, fed from guild member scores.
		long nowScore = -1;
		int rankStart = 0;
		
		for (int i = 0; i < m_itemList.Count; i++)
		{
			if( i < scores.Length )
			{
				m_itemList[i].GameObject.SetActive( true );
				
				// 멤버에 넣어줌
				bool isContains = m_membersInfo.ContainsKey( scores[i].NetID );
				if( !isContains )
				{
					MemberInfo temp = new MemberInfo();
					
					temp.NetID = scores[i].NetID;
					temp.isDeed = false;
					if( temp.NetID == Assets.Script.Engine.Engine.Instance.Player.NetID )
						temp.Name = Assets.Script.Engine.Engine.Instance.PlayerInfo.CreatureName;
					else 
						temp.Name = m_combatHudLeftBlock.GetCreatureName( scores[i].NetID );
					m_membersInfo.Add( scores[i].NetID, temp );
				}
				
				m_membersInfo[scores[i].NetID].KillCount = scores[i].KillCount;
				m_membersInfo[scores[i].NetID].RankScore = scores[i].RankScore;
				
				bool oldDeedChk = m_membersInfo[scores[i].NetID].isDeed;			
				
				if(nowScore != scores[i].RankScore)
				{
					rankStart = i + 1;
					nowScore = scores[i].RankScore;
				}
				
				m_itemList[i].PartyScoreItem.onSetData(rankStart.ToString(), scores[i].KillCount, scores[i].RankScore, m_combatHudLeftBlock.GetCreatureInfo( scores[i].NetID ));
				m_itemList[i].PartyScoreItem.onSetDeed( oldDeedChk );
				m_membersInfo[scores[i].NetID].itemNumber = i;
			}
			else
			{
				m_itemList[i].GameObject.SetActive( false );
			}
		}
	}

	public void onJoinCreature( ServerLibrary.Packets.CreatureInfo creatureInfo )
	{
		// Registers the creature with the HUD block and adds a zeroed member entry; Dictionary.Add
		// throws if the NetID is already present.
		m_combatHudLeftBlock.AddCreatureInfo( creatureInfo );
	
		MemberInfo temp = new MemberInfo();
		temp.KillCount = 0;
		temp.RankScore = 0;
		temp.isDeed = false;
		temp.NetID = creatureInfo.NetID;

		// 멤버 리스트에 추가만 해주고, 캐릭터 정보는 따로 넣어준다
		m_membersInfo.Add( creatureInfo.NetID, temp );
	}

	// 멤버가 나갔을 경우
	public void OnReaveCreature(ServerLibrary.Packets.NetID id)
	{
		if( !m_membersInfo.ContainsKey( id ) )
			return;

		m_membersInfo.Remove( id );
	}

	/// <summary>
	/// Only a changed flag for someone other than the local player updates both the stored flag and
	/// that member's row; the player's own entry is left as it is.
	/// </summary>
	public void OnSetDeed(ServerLibrary.Packets.NetID id, bool isDeed)
	{
		if(m_membersInfo == null || m_membersInfo.Count == 0) return;

		if (m_membersInfo.ContainsKey(id))
		{
			if (m_membersInfo[id].isDeed != isDeed)
			{
				if(id != Assets.Script.Engine.Engine.Instance.Player.NetID)
					m_itemList[m_membersInfo[id].itemNumber].PartyScoreItem.onSetDeed( m_membersInfo[id].isDeed = isDeed );
					
			}
		}
	}

	public void OnClear()
	{
		// With one row or none, nothing is destroyed and the member entries are kept.
		if(m_itemList.Count <= 1)
			return;

		for (int i = 0; i < m_itemList.Count; i++)
		{
			Destroy(m_itemList[i].GameObject);
		}
		m_membersInfo.Clear();
	}
}
