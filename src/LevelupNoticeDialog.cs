using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.SocialPlatform;
using ServerLibrary;
using ServerLibrary.Packets;

/// <summary>
/// 게임 플레이 중 레벨업 메시지를 표시하는 다이얼로그가 구현되어 있습니다.
/// </summary>
public class LevelupNoticeDialog : DialogComponent
{
	private const float m_enabledButtonSec = 2.0f;

	//타이틀 라벨들
	public UILabel m_titleLabel1;
	public UILabel m_titleLabel2;
	public UILabel m_titleDesLabel;

	[Header("공통")]
	//제목 라벨들
	public UILabel m_ticketTitleLabel;
	public UILabel m_attackPowerTitleLabel;
	public UILabel m_deffencePowerTitleLavel;
	public UILabel m_healthPowerTitleLabel;

	//유저 안내메시지 라벨들
	public UILabel[] m_openDescLabel1s;
	public UILabel[] m_openDescLabel2s;
	public UILabel m_openDescLabel3;

	public UILabel m_clickMessageLabel;
	public UnityEngine.GameObject[] m_descObjects;
	public UIButton m_closeButton;
	
	[Header("정벌 입장권")]
	//정벌 입장권 이전 라벨, 다음 라벨
	public UILabel m_ticketPrevDataLabel;
	public UILabel m_ticketNextDataLabel;

	[Header("공격력")]
	//공격력 이전 라벨, 다음 라벨
	public UILabel m_attackPowerPrevDataLabel;
	public UILabel m_attackPowerNextDataLabel;

	[Header("방어력")]
	//방어력 이전 라벨, 다음 라벨
	public UILabel m_deffencePowerPrevDataLabel;
	public UILabel m_deffencePowerNextDataLabel;
	
	[Header("체력")]
	//체력 이전 라벨, 다음 라벨
	public UILabel m_healthPowerPrevDataLabel;
	public UILabel m_healthPowerNextDataLabel;


	//다이얼로그 파라메터
	private int m_newLevel;
	private System.Action OnCloseEvent;

    private readonly CombatType[] CheckCombatTypes = 
    {
        CombatType.PvPLeague,
        CombatType.Defence,
        CombatType.InfinityTower,
        CombatType.FreeForAll,
        CombatType.Coop,
        CombatType.EliteRaid,
        CombatType.WeekdayDungeon,
        CombatType.Exploration
    };


	public void SetData(int newLevel, bool isFirstGuardianLevelup, System.Action closeEvent)
	{
		m_newLevel = newLevel;
        OnCloseEvent = closeEvent;
        
        SetLabels();
        SetValue();
        //해당 다이얼로그를 실행시키고 난 이 후에 저장해주도록 한다.
        Engine.Instance.PlayerOldLevel = Engine.Instance.PlayerInfo.Level;
        Engine.Instance.PlayerOldExp = Engine.Instance.PlayerInfo.Exp;
        Engine.Instance.PlayerOldFinalDefenceValue = Engine.Instance.Player.Stat.FinalDefenceValue;
        Engine.Instance.PlayerOldFinalOffenceValue = Engine.Instance.Player.Stat.FinalOffenceValue;
        Engine.Instance.PlayerOldTotalMaxHpValue = Engine.Instance.Player.Stat.TotalMaxHp.Int;

		SocialPlatform.Instance.OnLevelAchieved(newLevel);

		StartCoroutine("SetBackgroundClickEvet");
	}

	void SetLabels()
	{
		//제목들 대입
		m_titleLabel1.text = m_newLevel.ToString();
		m_titleLabel2.text = m_newLevel.ToString();
		m_titleDesLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.PlayerLevelUp), m_newLevel);

		//공통 설명
		for(int i=0; i<m_openDescLabel1s.Length; i++){
			// The skill point text uses the number of levels gained, taken from the old level
			// before SetData overwrites it.
			m_openDescLabel1s[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.GetSkillPointDesc, m_newLevel - Engine.Instance.PlayerOldLevel.RawValue);
		}
		for(int i=0; i<m_openDescLabel2s.Length; i++){
			KingdomStoneTableInfo kingdomStone = CheckOpenKingdomStone();
			string kingdomStoneText = string.Empty;
			if(kingdomStone != null) {
				kingdomStoneText = UIStringDatas.GetStringData (UIStringDatas.StringData.KingdomStoneNotice,new[] { kingdomStone.Name } );
			}
			m_openDescLabel2s[i].text = kingdomStoneText;
		}

		#region 스트링 정보
		m_ticketTitleLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.MaxNormalTicket);
		m_attackPowerTitleLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.AttackPower);
		m_deffencePowerTitleLavel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.DeffencePower);
		m_healthPowerTitleLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.HealthPower);
		m_clickMessageLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.TouchScreen);
		#endregion
		m_openDescLabel3.text = string.Empty;
	}
	void SetValue()
	{
		//총 나온 메시지 갯수
		int messageIndex = 0;
		//신규 건국 스톤 정보
		var openKingdomStoneInfoExist = false;
		KingdomStoneTableInfo kingdomStone = CheckOpenKingdomStone();
		if(kingdomStone != null)
		{
			//메시지 하나 증가하기
			messageIndex ++;
			//플레그 체크
			openKingdomStoneInfoExist = true;
		}
		
		//오픈한 던전 정보
		var openDungeonInfos = CheckOpenDungeon();
		//던전 오픈되는게 있는 경우
		if(openDungeonInfos != null && openDungeonInfos.Length > 0)
		{
			bool isThird = true;
			if(!openKingdomStoneInfoExist)
			{
				m_openDescLabel2s[messageIndex].text = string.Empty;
				isThird = false;
			}
			for(int i=0; i<openDungeonInfos.Length; i++)
			{
				var openDungeonInfo = openDungeonInfos[i];
				string title = openDungeonInfo.MapDescTitle;
				if(i < (openDungeonInfos.Length-1))
				{
					title += "/";
				}
				if(isThird){
					m_openDescLabel3.text += title;
				}else{
					m_openDescLabel2s[messageIndex].text += title;
				}
			}
			messageIndex ++;
		}
		//던전이 없는 경우 건국 스톤만 나온다
		else
		{
			string kingdomStoneText = string.Empty;
			if(kingdomStone != null) {
				kingdomStoneText = UIStringDatas.GetStringData (UIStringDatas.StringData.KingdomStoneNotice,new[] { kingdomStone.Name } );
			}
			m_openDescLabel2s[messageIndex].text = kingdomStoneText;
		}
		
		CreatureScript player = Engine.Instance.Player;

        LevelTable.Stat prevStat, nextStat;

		// An old level of -1 means no level was stored, so the level just before the new one is
		// used instead.
		int playerOldLevelIdx = Engine.Instance.PlayerOldLevel.RawValue == -1 ? m_newLevel - 1 : Engine.Instance.PlayerOldLevel.RawValue;

		bool findPrevStat = LevelTable.TryGetStat(player.ClassID, new Level(playerOldLevelIdx), out prevStat);
		bool findNextStat = LevelTable.TryGetStat(player.ClassID, new Level(m_newLevel), out nextStat);

        if (findPrevStat && findNextStat)
		{
			//한명만 지금 만렙일 경우 그 다음 이전 만렙을 계산해서 직전 스텟을 검색하도록 한다
			//지금 한명 계산 후 지금 친구들이 만렙을 찍었으면 가디언 이전 로직도 수행하지 않도록 한다
			int maxTicket = TicketManager.UserTicketTypeMaxCount(UserTicketType.PVE);
			int prevMaxTicket = prevStat.MaxStoryTicket;
			int maxLevelCount = 0;
			for (int i=0; i<6; i++) {
				var playerInfo = Engine.Instance.GetPlayerInfo(i);
				if (playerInfo != null) {
					if (playerInfo.Level == Engine.Instance.GetCharacterMaxLevel()) {
						maxLevelCount ++;
					}
				}
			}
			
			if(maxLevelCount <= 1)
			{
				if( Engine.Instance.GetPlayerInfo(player.ClassID).Level == Engine.Instance.GetCharacterMaxLevel() )
				{
					prevMaxTicket = prevStat.MaxStoryTicket;
				}
				else
				{
					prevMaxTicket = TicketManager.UserTicketTypeMaxCount(UserTicketType.PVE);
				}
			}
			else
			{
				if( Engine.Instance.GetPlayerInfo(player.ClassID).Level.IsGuardianLevel() )
				{
					prevMaxTicket = prevStat.MaxStoryTicket;
				}
				else
				{
					prevMaxTicket = TicketManager.UserTicketTypeMaxCount(UserTicketType.PVE);
				}
			}

			m_ticketPrevDataLabel.text = prevMaxTicket.ToString();
			m_ticketNextDataLabel.text = maxTicket.ToString();

			if (prevMaxTicket == maxTicket)
			{
				//입장권 색을 바꿔주지 않음
				m_ticketNextDataLabel.color = m_ticketPrevDataLabel.color;
			}

			//variables for Item Total Power
            m_attackPowerPrevDataLabel.text = Engine.Instance.PlayerOldFinalOffenceValue.ToString();
            m_attackPowerNextDataLabel.text = player.Stat.FinalOffenceValue.ToString();
            m_deffencePowerPrevDataLabel.text = Engine.Instance.PlayerOldFinalDefenceValue.ToString();
            m_deffencePowerNextDataLabel.text = player.Stat.FinalDefenceValue.ToString();
            m_healthPowerPrevDataLabel.text = Engine.Instance.PlayerOldTotalMaxHpValue.ToString();
            m_healthPowerNextDataLabel.text = player.Stat.TotalMaxHp.IntString(0);

		}
		
		// messageIndex (0 to 2) selects the layout for the number of messages, so m_descObjects
		// needs three entries.
		m_descObjects[messageIndex].SetActive(true);
	}

	//오픈할 던전 정보 가져오기
	public MapTable.MapInfo[] CheckOpenDungeon()
	{
		//던전 리스트 정보
		List<MapTable.MapInfo> infos = new List<MapTable.MapInfo> ();

		//오픈항목 체크 루프
		for (int i=0; i<CheckCombatTypes.Length; i++) {
			// At most one map is taken per combat type: the first one whose required level equals
			// the new level.
			var checkCombatType = CheckCombatTypes[i];
			//검색
			var openMap = CheckOpenDungeon(checkCombatType);
			//오픈중인 맵이 없는 경우 스킵
			if(openMap == null) continue;
			//오픈중인 맵이 있는 경우 추가
			infos.Add(openMap);
		}

		//배열로 만들어 반환
		return infos.ToArray();
	}

	//오픈정보 가져오기
	public MapTable.MapInfo CheckOpenDungeon(CombatType combatType)
	{
		//오픈중인 맵 정보
		MapTable.MapInfo openMapInfo = null;
		
		//맵 체크
		foreach (var info in MapTable.GetCombatTypeToInfos(combatType)) {
			//맵 필요 레벨이 레벨업 내용과 맞지 않는 경우 스킵
			if(info.RequireLevel != m_newLevel) continue;
			//변수에 정보 담기
			openMapInfo = info;
			//탈출
			break;
		}
		
		//오픈중인 맵 정보 반환
		return openMapInfo;
	}
	
	/// <summary>
	/// Returns the first kingdom stone that opens at exactly the new level, or null if there is
	/// none.
	/// </summary>
	public KingdomStoneTableInfo CheckOpenKingdomStone()
	{
		//건국 스톤 변수
		KingdomStoneTableInfo kingdomStoneInfo = null;
		
		//맵 체크
		foreach (var info in KingdomStoneTable.GetAllData()) {
			//맵 필요 레벨이 레벨업 내용과 맞지 않는 경우 스킵
			if(info.RequireLevel != m_newLevel) continue;
			//변수에 정보 담기
			kingdomStoneInfo = info;
			//탈출
			break;
		}
		
		//오픈중인 맵 정보 반환
		return kingdomStoneInfo;
	}
	
	/// <summary>
	/// 메세지가 나온 후 일정 시간이 지나면 버튼 클릭이 안되는 버그가 있어 코루틴 내부에서 확인 후 버튼 클릭 승인
	/// </summary>
	IEnumerator SetBackgroundClickEvet()
	{
		//기본 창닫기 버튼 끄기
		m_closeButton.enabled = false;
		//화면 터치 해주세요를 꺼준다
		m_clickMessageLabel.gameObject.SetActive(false);
		//일정 시간 대기
		yield return new WaitForSeconds(m_enabledButtonSec);
		//화면 터치하세요 다시 켜주기
		m_clickMessageLabel.gameObject.SetActive(true);
		//기본 창닫기 버튼 다시 켜주기
		m_closeButton.enabled = true;
		
		//종료
		yield break;
	}

	/// <summary>
	/// 배경 클릭 이벤트
	/// </summary>
	public void OnClickClose()
	{
		if(OnCloseEvent != null){
			OnCloseEvent();
		}
		//창 닫기
		fadeOutEffect(0.0f);
	}
}
