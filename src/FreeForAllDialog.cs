/*
 * A dialog for free-for-all mode. On start it requests the player's free-for-all info from the
 * game server, stores the reply in the ChallengeModeDataManager, and fills the record labels and
 * the total ranking from it. A friends ranking is requested only when its tab is first opened.
 * Setdata, called from outside, wires the top goods bar and the start callback, then picks ticket
 * or gem entry. Entering the stage goes through a screen block or a gem purchase dialog into
 * StartStage. A coroutine refreshes the weekly reward countdown every second, and mission updates
 * refresh the repeat-clear reward panel while the dialog is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;
using DayOfWeek = System.DayOfWeek;


public class FreeForAllDialog : DialogComponent
{
	/// <summary>
	/// Set by StartStage to true when the last start went through the gem path, and to false when
	/// it used a ticket.
	/// </summary>
	public static Boolean didUseGemForLastFreeForAllStart;
	
	public TopGoodsBar m_topGoodsBarPrefeb;
	public RankingRenderer m_characterRankingRenderer;

	/// <summary>
	/// UI Label 연결
	/// </summary>
	public UILabel m_rankingTitleLabel;
	public UILabel m_recordTitleLabel;
	public UILabel m_rewardShowButtonLabel;
	public UILabel m_rewardRecieveButtonLabel;
	public UILabel m_recordLabel;
    public UILabel m_recordDatasLabel;
	public UILabel m_confirmButtonLabel;
	public UILabel m_confirmButtonTicketLabel;
	public UILabel m_confirmButtonEffectLabel;
	public UILabel m_joinRewardDescLabel;
	public UILabel m_joinRewardProgressBarLabel;
	public UILabel m_joinRewardButtonLabel;

	/// <summary>
	/// UI Sprite/UI Slider/UI Particle system 연결
	/// </summary>
	public UISprite m_joinRewardIconSprite;
	public UISlider m_joinRewardProgressBar;
	public UISprite m_joinRewardButtonSprite;
	public GameObject m_joinRewardButtonEffect;
	public UILabel m_rankingNoticeLabel;
    public UILabel m_weeklyRewardDescLabel;

	/// <summary>
	/// UI Game Object/UI Particle system 연결
	/// </summary>
	public GameObject m_confirmButtonEffect;
	public UIParticleSystem m_confirmButtonShowEffect;
	
	/// <summary>
	/// UI Button 연결
	/// </summary>
	public UIButton m_confirmButton;
	public UIButton m_rewardShowButton;
	public UIButton m_rewardRecieveButton;
	public GameObject m_rewardRecieveButtonEffect;
	public UIButton m_joinRewardButton;

	/// <summary>
	/// UI TabContainer 연결
	/// </summary>
	public TabContainer m_tabContainer;

	/// <summary>
	/// UI ScrollView 연결
	/// </summary>
    public Action<CombatTicketType> OnStart;
    public Action OnExit;
    public Action<Int32> OnShopCreate;
    public Action<MissionType, Int32> OnRecieveMissionReward;
    public UIButton friendRecommendButton;
    public UILabel friendNoticeLabel;
    public UILabel friendNoticeLabel2;
	public UIPanel m_scrollViewPanel;
	public UIGrid m_scrollViewGrid;
	public UIGrid m_scrollViewFriendGrid;
    
	/// <summary>
	/// Holds the mission key that the join reward button claims. It stays at MissionTableID.Invalid
	/// until InvalidateRepeatClearRewards finds a synced mission, and OnButtonClick refuses to
	/// claim while it is Invalid.
	/// </summary>
	private MissionInfoKey m_repeatClearRewardMissionInfoKey = new MissionInfoKey { MissionType = MissionType.MISSION_TYPE_TIME_LIMIT, ID = MissionTableID.Invalid };
	/// <summary>
	/// Renderers created for either grid share this list, so DestroyRenderer disposes the total and
	/// friend rankings together.
	/// </summary>
	private List<RankingRenderer> m_rendererList = new List<RankingRenderer>( );
	/// <summary>
	/// Rewards from one weekly claim wait here so that ShowReward can show them one notice at a
	/// time.
	/// </summary>
	private Queue<RewardInfo> m_rewardElements = new Queue<RewardInfo>();

	private TopGoodsBar m_topGoodsBar;
	private UIScrollView m_scrollViewTarget;
	/// <summary>
	/// Only assigned when the player has no free-for-all ticket; CheckEnoughGem and
	/// CheckRequierGemStone read it on the gem path.
	/// </summary>
	private Int32 freeForAllGemPrice;
	private CombatTicketType m_ticketType;
    /// <summary>
    /// Starts at DateTime's default minimum, so the first pass of the countdown loop always
    /// computes a real end date.
    /// </summary>
    DateTime m_leagueEndDate;
    UIParticleSystem m_particleEffect;

    /// <summary>
    /// Turns server ranker entries into CharacterData and returns an empty list for null input. An
    /// entry counts as the player's own only when both its user ID and its class ID match the
    /// engine's current user and class, so another class of the same account is not marked.
    /// </summary>
    static List<CharacterData> MakeCharacterData(FreeForAllRankerInfo[] rankers)
    {
        if (rankers == null)
            return new List<CharacterData>();
        var characterDatas = new List<CharacterData>();
        for (var i = 0; i < rankers.Length; i++)
        {
            var isMine = rankers[i].UserId == Assets.Script.Engine.Engine.Instance.UserID
                && rankers[i].ClassID.RawValue == Assets.Script.Engine.Engine.Instance.PCClassID;
            var characterData = new CharacterData(rankers[i], isMine);
            characterDatas.Add(characterData);
        }

        return characterDatas;
    }
	
	/// <summary>
	/// The confirm button effect is cloned here because CheckCombatTicketType, reached through
	/// Setdata, uses m_particleEffect and can run before Start's own guarded copy of this block.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
        if(m_particleEffect==null)
        {
            m_particleEffect = Instantiate( m_confirmButtonShowEffect );
            m_particleEffect.transform.parent = m_confirmButton.transform;
            m_particleEffect.transform.localPosition = Vector3.zero;
            m_particleEffect.transform.localScale = Vector3.one;
            // Drawing 100 above the button's sprite keeps the effect in front of the button.
            m_particleEffect.depth = m_confirmButton.GetComponentInChildren<UISprite>().depth + 100;
            m_particleEffect.UseParticleEnable = true;
        }
        
        // Particle use is turned on for the two reward button effects only if they contain a
        // UIParticleSystem child.
        UIParticleSystem recieveButtonEffect = m_rewardRecieveButtonEffect.GetComponentInChildren<UIParticleSystem>();

        if (recieveButtonEffect != null)
        {
            recieveButtonEffect.UseParticleEnable = true;
        }

        UIParticleSystem joinButtonEffect = m_joinRewardButtonEffect.GetComponentInChildren<UIParticleSystem>();

        if (joinButtonEffect != null)
        {
            joinButtonEffect.UseParticleEnable = true;
        }
	}
	
	/// <summary>
	/// Unity runs this Start as a coroutine. The rest of the setup waits until the info request
	/// finishes, and it is skipped when FadeOurPlayFirst is true.
	/// </summary>
	private IEnumerator Start( )
	{
		yield return SendFreeForAllInfoRequestPacket();

	    if (FadeOurPlayFirst)
	        yield break;

		base.Start();
		
		// The tab handler is attached before the index is set, so that OnRankingTabSelected can
		// fill the total ranking for tab 0.
		m_tabContainer.OnTabSelected += OnRankingTabSelected;
		m_tabContainer.SetTabbuttonText(new String[]{ UIStringDatas.GetStringData( UIStringDatas.StringData.TotalRanking ),
													  UIStringDatas.GetStringData( UIStringDatas.StringData.FriendsRanking ) }, true, true);
		m_tabContainer.selectedTabbuttonIndex = 0;

		if(m_particleEffect==null)
		{
			m_particleEffect = Instantiate( m_confirmButtonShowEffect );
			m_particleEffect.transform.parent = m_confirmButton.transform;
			m_particleEffect.transform.localPosition = Vector3.zero;
			m_particleEffect.transform.localScale = Vector3.one;
			m_particleEffect.depth = m_confirmButton.GetComponentInChildren<UISprite>().depth + 100;
			m_particleEffect.UseParticleEnable = true;
		}

		m_rankingTitleLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAllRanking );
		m_recordTitleLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAllRecord );
		m_rewardShowButtonLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAllRewardShow );
		m_rewardRecieveButtonLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAllRewardReceive );
		m_confirmButtonLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.Join );
		m_confirmButtonTicketLabel.text = "x1";
		m_rankingNoticeLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAllRankingNotice );
		m_joinRewardButtonLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.ReceiveReward );
        m_recordLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAllWeeklyKillCount) + "\n"
                + UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAllWeeklyScore) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.TotalRanking);
	    m_joinRewardDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RepeatClearRewardTitle);

        // Fills the repeat-clear panel once here. After that, the OnMissionsUpdated subscription
        // added in OnEnable keeps it current.
        InvalidateRepeatClearRewards();
        StartCoroutine(InvalidateLeagueWeekRewardsRepeatedly());
	}
	
	/// <summary>
	/// Sends the info request with localized messages for connection failure, no response and
	/// failure, and waits for the round trip.
	/// </summary>
	private IEnumerator SendFreeForAllInfoRequestPacket()
	{
		var packet = new FreeForAllInfoRequestPacket( );
		
		PacketBoomerangForGameServer<FreeForAllInfoRequestPacket, FreeForAllInfoConfirmPacket> boomerang
						= new PacketBoomerangForGameServer<FreeForAllInfoRequestPacket, FreeForAllInfoConfirmPacket>( packet,
																													  UIStringDatas.GetStringData( UIStringDatas.StringData.ServerConnectingFailed ),
																													  UIStringDatas.GetStringData( UIStringDatas.StringData.ServerNotResponse ),
																													  UIStringDatas.GetStringData( UIStringDatas.StringData.Failed ) );
		
		yield return StartCoroutine( boomerang.Go(this) );
		
		// On failure the dialog is faded out and the rest is skipped, so the data manager only
		// stores a successful packet, which onSetRecordData then reads from.
		if( boomerang.Result != PacketBoomerangResult.Success
		    || boomerang.receivedPacket == null
		    || boomerang.receivedPacket.IsSuccess == false )
		{
			Util.EditorLogWarning( boomerang.GetMessage() );
			fadeOutEffect(0.0f);
			yield break;
		}

        // The stored packet feeds onSetRecordData and tab 0's ranking list.
        Engine.Instance.ChallengeModeDataManager.SetFreeForAllInfoConfirmPacket(boomerang.receivedPacket);
		onSetRecordData();
	}

	/// <summary>
	/// The top goods bar is built only once, so the TicketCountChange handler is attached only once
	/// however often this is called. Every call replaces both callbacks and recomputes the entry
	/// type.
	/// </summary>
	public void Setdata( Action<CombatTicketType> onStart , Action<Int32> onShopCreate )
	{
		if( m_topGoodsBar == null )
		{
			m_topGoodsBar = Instantiate( m_topGoodsBarPrefeb ) as TopGoodsBar;
			m_topGoodsBar.transform.parent = transform;
			m_topGoodsBar.transform.localScale = Vector3.one;

			m_topGoodsBar.SetData( UIStringDatas.GetStringData( UIStringDatas.StringData.FreeForAll ) , ExitButtonClick , onShopCreate ,null, TopGoodsBarType.FreeForAllType );
			m_topGoodsBar.ShowTicketCount( TicketType.FREE_FOR_ALL , true );
			m_topGoodsBar.TicketCountChange += OnChangeTicketCount;
		}

		OnStart = onStart;
		OnShopCreate = onShopCreate;
        // The level-load callback plays the ticket animation on the confirm button. OnDisable and
        // ExitButtonClick clear it again.
        Engine.Instance.OnLoadLevelSuccessd = StartTicketButtonAni;

		CheckCombatTicketType();
	}

    /// <summary>
    /// Builds the record text from the stored info packet: best kill streak, rank score, then
    /// either a no-ranking notice for a negative rank or the rank with a top-percent value. For
    /// example, rank 25 of 1000 users gives 25*100/1000 = 2.5, which Floor turns into 2. The claim
    /// button follows the packet's IsReward flag.
    /// </summary>
    void onSetRecordData()
    {
        string rankString;
        if (Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.Ranking < 0 )
        {
            rankString = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailNoRanking);
        }
        else
        {
            var formatString = UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAllTotalRanking);
            rankString = string.Format(formatString, Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.Ranking,
                                Mathf.Floor(Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.Ranking*100/Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.TotalUserCount)).ToString();
        }
        m_recordDatasLabel.text = Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.MaxSerialKill 
            + UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAllKillCount) + "\n"
            + Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.RankScore 
            + UIStringDatas.GetStringData(UIStringDatas.StringData.Point) + "\n" + rankString;
        m_rewardRecieveButton.isEnabled = Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.IsReward;
    }

	/// <summary>
	/// The button is disabled and the key reset first, so a missing mission leaves the panel
	/// unclaimable.
	/// </summary>
	void InvalidateRepeatClearRewards( )
	{
		m_joinRewardButton.isEnabled = false;
		m_joinRewardButtonEffect.SetActive( m_joinRewardButton.isEnabled );
		m_repeatClearRewardMissionInfoKey.ID = MissionTableID.Invalid;

        var missionStoryMode = Engine.Instance.MissionManager.GetSyncedMissionStoryMode( "Clear_FreeForAll_ID_History" , -1 );

		if( missionStoryMode == null )
			return;
        m_repeatClearRewardMissionInfoKey = missionStoryMode.GenerateMissionInfoKey();
		
        // The Single casts make this a float division, so 3 of 5 clears gives a bar value of 0.6
        // and the label "3/5". The button enables only once NowCount reaches Repeat_Count.
        m_joinRewardProgressBar.value = (Single)missionStoryMode.NowCount / (Single)missionStoryMode.Repeat_Count;
		m_joinRewardProgressBarLabel.text = UIStringDatas.GetStringData( UIStringDatas.StringData.CompleteCount ) + " "
            + missionStoryMode.NowCount + "/" + missionStoryMode.Repeat_Count;
		m_joinRewardIconSprite.spriteName = UIUnitConverter.GetSpriteNameByMissionRewardInfo( missionStoryMode.Reward_Type, missionStoryMode.Reward );
        m_joinRewardButton.isEnabled = missionStoryMode.NowCount >= missionStoryMode.Repeat_Count;
        m_joinRewardButtonEffect.SetActive(m_joinRewardButton.isEnabled);
    }

	void OnChangeTicketCount( Int32 ticketCount )
	{
		CheckCombatTicketType();
	}

	/// <summary>
	/// Uses the first free-for-all map entry. With at least one ticket the entry type is None; with
	/// none it is Gem, and the gem price is taken from EnterUsingGem.
	/// </summary>
	void CheckCombatTicketType()
	{
		var freeForAllInfo = MapTable.GetCombatTypeToInfos( CombatType.FreeForAll )[ 0 ];
		var ticketCount = Engine.Instance.TicketManager.GetTicketCount( TicketType.FREE_FOR_ALL );
		if( ticketCount > 0 )
        {
			m_ticketType = CombatTicketType.None;
        }
		else
		{
			freeForAllGemPrice = freeForAllInfo.EnterUsingGem;
			m_ticketType = CombatTicketType.Gem;
		}

		// Entry needs the map listed as PreviousMap to be cleared. The glow follows the button
		// state, but it is hidden whenever the ticket count is zero. For example, with 0 tickets
		// and the map cleared, the button is enabled and Gem entry is used, but there is no glow.
		m_confirmButton.isEnabled = Engine.Instance.IsClearedMap( new MapID( freeForAllInfo.PreviousMap ) );
        m_particleEffect.gameObject.SetActive(m_confirmButton.isEnabled);
        m_particleEffect.enabled = m_confirmButton.isEnabled;
	    if (ticketCount == 0)
	    {
            m_particleEffect.gameObject.SetActive(false);
	    }
	}

	void StartTicketButtonAni()
	{
		m_confirmButtonEffect.SetActive( true );
		m_confirmButtonEffectLabel.text = m_confirmButtonTicketLabel.text;
	}
	
	public void QuestButtonClick()
	{
		Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_challenge, SubHelpType.Help_challenge_5);
	}
	
	/// <summary>
	/// Tab 0 rebuilds the total ranking from the stored packet and hides the friend notices. Tab 1
	/// requests friend data only while its grid has no children, so later visits keep the earlier
	/// result.
	/// </summary>
	private void OnRankingTabSelected( Int32 i )
	{
		if( i == 0 )
		{
			if( Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo != null)
			{
				var dataList = MakeCharacterData(Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.Rankers);
				SetRankerInfo( dataList );
			}
			friendNoticeLabel.gameObject.SetActive( false );
            friendNoticeLabel2.gameObject.SetActive( false );
			friendRecommendButton.gameObject.SetActive( false );
            
		}
		else if( i == 1 )
		{
			if( m_scrollViewFriendGrid.transform.childCount == 0 )
			{
				RequestFriendsRanking();
			}
		}
	}

	/// <summary>
	/// The old renderers are disposed, and the grid's children are detached, so that the grid holds
	/// only the new entries before it is repositioned.
	/// </summary>
	private void SetRankerInfo( List<CharacterData> arguments )
	{
		DestroyRenderer();
		m_scrollViewGrid.transform.DetachChildren();

		for( Int32 i = 0; i < arguments.Count; i++ )
		{
			var instance = Instantiate( m_characterRankingRenderer ) as RankingRenderer;
			instance.name = "CharacterRankingRenderer" + i.ToString( "000" );
			instance.transform.parent = m_scrollViewGrid.transform;
			instance.transform.localScale = Vector3.one;
			instance.SetData( arguments[ i ] , RendererClickEvent, RankingRenderer.DisplayType.Ranking, false, false, 0 );
			m_rendererList.Add( instance );
		}

		scrollViewpositionReset(m_scrollViewGrid);
	}

    /// <summary>
    /// An empty friend ranking shows one of two notices. If the player has friends, it shows the
    /// empty-ranking notice. If the player has none, it shows the first notice, and the recommend
    /// button appears only when the HUD is the village scene.
    /// </summary>
    private void SetFriendRankerInfo(List<CharacterData> arguments)
    {
        DestroyRenderer();
        m_scrollViewFriendGrid.transform.DetachChildren();

        if (arguments.Count > 0)
        {
            for (var i = 0; i < arguments.Count; i++)
            {
                var instance = Instantiate(m_characterRankingRenderer) as RankingRenderer;
                instance.name = "CharacterRankingRenderer" + i.ToString("000");
                instance.transform.parent = m_scrollViewFriendGrid.transform;
                instance.transform.localScale = Vector3.one;
                instance.SetData(arguments[i], RendererClickEvent, RankingRenderer.DisplayType.Ranking, false, false, 0);
                m_rendererList.Add(instance);
            }

            scrollViewpositionReset(m_scrollViewFriendGrid);
        }
        else
        {
            if (Engine.Instance.FriendsManager.GetList(FriendListType.FriendList).Length > 0)
            {
                friendNoticeLabel2.gameObject.SetActive(true);
                friendNoticeLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.FriendNoticeEmpty);

            }
            else
            {
                friendNoticeLabel.gameObject.SetActive(true);
                if (Engine.Instance.UIContainer.HudScene is VillageHUDScene)
                {
                    friendRecommendButton.gameObject.SetActive(true);
                }
            }
        }
	}

	/// <summary>
	/// This subscription is paired with the removal in OnDisable, so the mission manager calls back
	/// only while the dialog is enabled.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		Engine.Instance.MissionManager.OnMissionsUpdated += InvalidateRepeatClearRewards;
	}

	protected override void OnDisable()
	{
		Engine.Instance.MissionManager.OnMissionsUpdated -= InvalidateRepeatClearRewards;
		Engine.Instance.OnLoadLevelSuccessd = null;
		base.OnDisable();
	}
	
	/// <summary>
	/// Clicking a ranking row asks SelectDungeonAction for that user's character info by user and
	/// class ID.
	/// </summary>
	void RendererClickEvent( UserID id, ClassID classId )
	{
		var action = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();
		action.ReqCharacterInfo( id, classId, null );
	}

	void DestroyRenderer()
	{
		for( Int32 i = 0; i < m_rendererList.Count; i++ )
		{
			RankingRenderer renderer = m_rendererList[ i ];
			renderer.Dispose();
		}

		m_rendererList.Clear();
	}

	/// <summary>
	/// The grid's parent must carry both a UIScrollView and a UIPanel. The panel is refreshed and
	/// the grid repositioned before the drag amount is set to zero, which returns the view to its
	/// start.
	/// </summary>
	public void scrollViewpositionReset(UIGrid grid)
	{
		m_scrollViewTarget = grid.transform.parent.GetComponent<UIScrollView>();
		grid.transform.parent.GetComponent<UIPanel>().Refresh();
		grid.Reposition();

		m_scrollViewTarget.SetDragAmount( 0, 0, false );
	}

	/// <summary>
	/// The reply goes to OnRecieveFriendsRankingDatas through the boomerang's callback.
	/// </summary>
	private void RequestFriendsRanking()
	{
		var requestPacket = new FreeForAllFriendScoreRequestPacket();
		var temp = new PacketBoomerangForGameServer<FreeForAllFriendScoreRequestPacket, FreeForAllFriendScoreConfirmPacket>(requestPacket);
		StartCoroutine(temp.Go(this, OnRecieveFriendsRankingDatas));
	    }

	private void OnRecieveFriendsRankingDatas(FreeForAllFriendScoreConfirmPacket packet)
	{
		Engine.Instance.ChallengeModeDataManager.SetFreeForAllFriendScoreConfirmPacket(packet);
        var unsortedDataList = MakeCharacterData(Engine.Instance.ChallengeModeDataManager.FreeForAllFriendsData.Rankers);
        // Sorts points in descending order after parsing them as integers. Ranks are then numbered
        // from 1 in that order, so points "120", "300" and "50" become ranks 1, 2 and 3 for 300,
        // 120 and 50.
        unsortedDataList.Sort((left, right) => int.Parse(right.CharacterPoint) - int.Parse(left.CharacterPoint));
		var dataList = new List<CharacterData>();
		for(var i = 0 ; i < unsortedDataList.Count() ; ++i )
		{
            unsortedDataList[i].Rangking = i + 1;
            dataList.Add(unsortedDataList[i]);
		}

		SetFriendRankerInfo( dataList );
	}

    /// <summary>
    /// Like MakeCharacterData, but marks no entry as the player's own.
    /// </summary>
    List<CharacterData> onDataToCharacterData(FreeForAllRankerInfo[] rankerInfos)
    {
        var characterDatas = new List<CharacterData>();
        for (var i = 0; i < rankerInfos.Length; i++)
        {
            var characterData = new CharacterData(rankerInfos[i], false);
            characterDatas.Add(characterData);
        }

        return characterDatas;
    }
	
	/// <summary>
	/// Removes every existing child of the grid, then fills it with renderers in clear-time display
	/// mode and repositions it.
	/// </summary>
	private void FillterList( UIGrid targetGrid, CharacterData[] arguments )
	{
		for( Int32 i = targetGrid.transform.childCount - 1; i >= 0; i-- )
		{
			Destroy( targetGrid.transform.GetChild( i ).gameObject );
		}
		
		for( Int32 i = 0; i < arguments.Length; i++ )
		{
			var instance = Instantiate( m_characterRankingRenderer ) as RankingRenderer;
			instance.transform.parent = targetGrid.transform;
			instance.transform.localScale = Vector3.one;
            instance.SetData(arguments[i], RendererClickEvent, RankingRenderer.DisplayType.ClearTime, true, false, 0);
		}
		targetGrid.Reposition();
	}
	
	/// <summary>
	/// Routes each button click by comparing the clicked GameObject with each known button.
	/// </summary>
	public void OnButtonClick( GameObject target )
	{
		if( target == m_confirmButton.gameObject )
		{
			if( m_ticketType == CombatTicketType.None )
			{
			    // With a ticket, ESC is ignored and the screen is blocked before StartStage runs
			    // as the block's callback. Without one, the gem purchase prompt is shown instead.
			    IgnoreESCEvent = true;
                Engine.Instance.UIContainer.BlockScreen( false , 0.8f, null, StartStage);
			}
			else
			{
				CheckEnoughGem();
			}
		}
		else if( target == m_rewardShowButton.gameObject )
		{
			Engine.Instance.UIContainer.CreateRewardsListDialog( CombatType.FreeForAll );
		}
		else if( target == m_rewardRecieveButton.gameObject )
		{
			GetWeeklyReward();
		}
		else if( target == m_joinRewardButton.gameObject )
		{
			// The key stays Invalid when no repeat-clear mission was synced, and the claim is
			// refused.
			if( m_repeatClearRewardMissionInfoKey.ID == MissionTableID.Invalid )
			{
				Debug.LogWarning( "Invalid m_repeatClearRewardMissionInfoKey.ID" );
				return;
			}
			
			var rewardAction = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
			rewardAction.OnRequestToServer( m_repeatClearRewardMissionInfoKey.MissionType, m_repeatClearRewardMissionInfoKey.ID.RawValue );
		}
		else if( target == friendRecommendButton.gameObject )
		{
			OnCreateFriendsListDialog();
		}
    }

	private void OnCreateFriendsListDialog()
	{
		// Opens the friend list only when the HUD carries a VillageHUDScene; otherwise nothing
		// happens.
		var villageHud = Engine.Instance.UIContainer.HudScene.gameObject.GetComponent<VillageHUDScene>();
		if(villageHud != null)	villageHud.OnCreateFriendListDialog(3);
	}
	
	private void StartStage()
	{
		// The flag is recorded before OnStart is called, so code reached from the start callback
		// sees the current entry type.
		didUseGemForLastFreeForAllStart = m_ticketType == CombatTicketType.Gem;

		if( OnStart != null )
		{
			OnStart( m_ticketType );
		}
	}

	private void StartStageUsingGem()
	{
		Engine.Instance.UIContainer.BlockScreen( false , 0.8f, null, StartStage);
	}

	/// <summary>
	/// Shows the not-enough-tickets message with the gem price. CheckRequierGemStone runs on
	/// confirm.
	/// </summary>
	private void CheckEnoughGem()
	{
		Engine.Instance.UIContainer.CreatePurchaseDialog
		(
			0 ,  
		    UIStringDatas.GetStringData( UIStringDatas.StringData.Notice ) ,
		    UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ) ,
            UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughChallangeModeTicket) + "\n" + String.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.EnterUsingGam), freeForAllGemPrice),
			freeForAllGemPrice,
			ProductType.Gem,
			CheckRequierGemStone,
			null
		);
	}
	
	/// <summary>
	/// Compares the stored price with the raw current gem count. If the price is higher, the
	/// not-enough-goods dialog opens; otherwise ESC is ignored and the stage starts behind a screen
	/// block.
	/// </summary>
	private void CheckRequierGemStone()
	{
		if( freeForAllGemPrice > Engine.Instance.InventoryManager.CurrentGem.RawValue )
		{
			Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, PurchaseType.Gem, freeForAllGemPrice );
		}
		else
		{
			IgnoreESCEvent = true;
		    StartStageUsingGem();
		}
	}
	
	/// <summary>
	/// The reply is handled by OnWeekRewardConfirmPacket, and the round trip runs on the UI
	/// container rather than on this dialog.
	/// </summary>
	private void GetWeeklyReward()
	{
		var requestPacket = new WeekRewardRequestPacket(RankType.FREE_FOR_ALL);
		var temp = new PacketBoomerangForGameServer<WeekRewardRequestPacket, WeekRewardConfirmPacket>(requestPacket, 
							UIStringDatas.GetStringData( UIStringDatas.StringData.ServerConnectingFailed ),
							UIStringDatas.GetStringData( UIStringDatas.StringData.ServerNotResponse ),
							UIStringDatas.GetStringData( UIStringDatas.StringData.Failed ));
		
		StartCoroutine( temp.Go( Engine.Instance.UIContainer, OnWeekRewardConfirmPacket) );
	}

	private void GetJoinReward()
	{
	}

	/// <summary>
	/// Clears the level-load callback before fading out, so StartTicketButtonAni is not called
	/// after the dialog is gone.
	/// </summary>
	private void ExitButtonClick()
	{
		if( OnExit != null )
		{
			OnExit();
		}
        Engine.Instance.OnLoadLevelSuccessd = null;
		fadeOutEffect(0.0f);
	}

	private void OnWeekRewardConfirmPacket( WeekRewardConfirmPacket packet )
	{
		if( packet.IsSuccess )
		{
			// The gain is taken before CurrentGem is overwritten. For example, 100 gems held and
			// 150 in the packet gives a gem notice of 50.
			var gem = packet.Gem - Engine.Instance.InventoryManager.CurrentGem;
			Engine.Instance.InventoryManager.CurrentGem = packet.Gem;
            Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;
            // The stored packet's reward flag is cleared along with the button, so data read later
            // from the packet also shows the reward as claimed.
            Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.IsReward = false;
            m_rewardRecieveButton.isEnabled = false;
            m_rewardRecieveButtonEffect.SetActive(false);

            var rewardGem = new RewardInfo(RewardType.Gem, gem.m_value);
            m_rewardElements.Enqueue(rewardGem);
		    
			// A mail box notice is queued, and the mail box refreshed, only when the reply carries
			// mail entries.
			if (packet.MailBoxInfos.Length > 0)
			{
                var rewardMailBox = new RewardInfo(RewardType.RewardMailBox, packet.MailBoxInfos.Length);
			    
                Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);
                m_rewardElements.Enqueue(rewardMailBox);
			}
		    ShowReward();
		}
		else
		{
			Util.DevLog( "WeekRewardRecieve Failed" );
		}
	}
    
    /// <summary>
    /// Shows the next queued reward and then subscribes itself to that notice's DestroyComplete.
    /// Each notice therefore opens the next one when it closes, and the chain stops once the queue
    /// is empty.
    /// </summary>
    private void ShowReward()
    {
        if( m_rewardElements.Count == 0)
        {
            return;
        }
        var currentReward = m_rewardElements.Dequeue();
        var ui = Engine.Instance.UIContainer;
        var noticeWindow = ui.CreateRewardNotice(currentReward);

        noticeWindow.DestroyComplete += ShowReward;       
    }

    /// <summary>
    /// Runs for as long as Unity keeps the coroutine alive, ticking once per second. Once the
    /// stored end date has passed, it moves to the date Util.GetNextWeekDay gives for Monday from
    /// today. The label then shows the time left until that date.
    /// </summary>
    private IEnumerator InvalidateLeagueWeekRewardsRepeatedly( )
    {
        while( true )
        {
            var now = DateTime.Now;
            if( m_leagueEndDate < now )
            {
                m_leagueEndDate = Util.GetNextWeekDay( DateTime.Today, DayOfWeek.Monday );
            }
            m_weeklyRewardDescLabel.text = string.Format( UIStringDatas.GetStringData( UIStringDatas.StringData.WeeklyRewardDesc )
                , Util.MakeReadableDateTime( m_leagueEndDate - now ) );
            yield return new WaitForSeconds( 1 );
        }
    }
}
