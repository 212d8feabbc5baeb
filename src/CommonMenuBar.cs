/*
 * Drives the sliding HUD menu bar: a grip toggle slides it in or out, and each slide-in refreshes
 * channel or guild info, requests mission status from the game server and redraws the badges on
 * the menu buttons. The button grid is built once in Initialize from a list whose positions are
 * the indices OnClickCommonMenuButton switches on, so the action delegates must be assigned before
 * Initialize. Separate handlers cover the channel-move dialog, the cafe notice, ranking requests
 * and linking a Google or Game Center account, which swaps Engine.AccessToken for the duration of
 * the server request.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ServerLibrary.Packets;
using Assets.Script.SocialPlatform;
using ServerLibrary.Packets.Guild;
using PlatformID = ServerLibrary.Packets.PlatformID;

public class CommonMenuBar : MonoBehaviour {

    /// <summary>
    /// Positions in the grid built by CreateCommonMenuButtons; the badge code and the click switch
    /// both index by them, so they must follow that list's order.
    /// </summary>
    private const int VILLAGE_MENU_FRIENDS_INDEX = 0;
    public const int VILLAGE_MENU_SKILL_INDEX = 1;
    private const int VILLAGE_MENU_MISSION_INDEX = 2;
    private const int VILLAGE_MENU_KINGDOM_INDEX = 6;

    private UIContainer _uiContainer;
    /// <summary>
    /// Looked up under the engine's UI root on first use and cached; while the lookup returns null
    /// it is repeated on the next access.
    /// </summary>
    private UIContainer uiContainer {
        get {
            if( _uiContainer == null ) {
                _uiContainer = Assets.Script.Engine.Engine.Instance.UIRoot.GetComponentInChildren<UIContainer>();
            }
            return _uiContainer;
        }
    }

    //Inspector Linker
    public GameObject context;
    public UITweener[] slideTweens;
    public UITweener fadeInTween;

    public UIToggle slideGripToggle;
    public GameObject slideGripToggleBadge;

    public GameObject GoogleMenuButtonContainer;
    public UIButton channelButton;
    public UILabel channelButtonLabel;
    public UIButton cafeButton;

    public UIButton m_gamecenterButton;
    public UIButton m_achievementsButton;
    public UIButton m_leaderBoardButton;

    public UISprite m_gameCenterIcon;

    private ChannelMoveDialog channelMoveDialog;
    public ChannelMoveDialog channelMoveDialogPrefab;

    // Guild Icon
    public GameObject m_guildInfo;
    public UILabel m_guildNameLabel;
    public CharacterMark m_characterMark;

    public UIGrid commonButtonsGrid;
    public VillageMenuRenderer commonButtonGridItemPrefab;
    private VillageMenuRenderer[] commonButtonGridItems;

    public GameObject ModalOfHudScene;

    //Event
    public Action OnCampFireEnterDelegate;
    public Action OnTownEnterDelegate;
    public Action<int> OnChangeVillageDelegate;
    public Action<int> OnCreateFriendListDialog;

    public Action OnSliderEvent;

    public Action<int,bool,Action> onUseBuffEvent;

    public Action OnCreateTimeLimitDialog;
    public Action<int> OnCreateMissionDialog;
    public Action OnActionDialog;

    // Storage
    public Action<Action> OnStorageDialog;

    // Sound effect
    public Action ButtonClickEvent;

    private Webview m_webView;
    
    public Action OnEventNoticeDialog;
    
    /// <summary>
    /// Subscribed only while enabled so a disabled bar gets no mission refreshes; OnDisable removes
    /// the same handler.
    /// </summary>
    private void OnEnable()
    {
        Assets.Script.Engine.Engine.Instance.MissionManager.OnMissionsUpdated += OnMissionsUpdated;
    }

    private void OnDisable()
    {
        Assets.Script.Engine.Engine.Instance.MissionManager.OnMissionsUpdated -= OnMissionsUpdated;
    }


    /// <summary>
    /// Starts true, so a first Show(true) does nothing and only Show(false) plays the fade.
    /// </summary>
    private bool isShow = true;

    public bool isSlideIn {
        get {
            return slideGripToggle.value;
        }
    }

    /// <summary>
    /// Reads OnChangeVillageDelegate, OnCreateFriendListDialog, OnCampFireEnterDelegate and
    /// OnTownEnterDelegate, so callers must set them first; a second call would add the listeners
    /// and build the grid again.
    /// </summary>
    public void Initialize() {
        fadeInTween = GetComponent<UITweener>();
        slideGripToggle.onChange.Add( new EventDelegate( Invalidate ) );

        channelButton.onClick.Add( new EventDelegate( CreateChannelMoveDialog ) );
        cafeButton.onClick.Add( new EventDelegate( LinkCafeDialog ) );

        channelButton.isEnabled = ( OnChangeVillageDelegate != null );

        CreateCommonMenuButtons();

		InitGameCenter ();

        // Syncs the tweens, channel button and modal with the toggle's current value right away.
        Invalidate();
    }

    /// <summary>
    /// Runs on every grip toggle change.
    /// </summary>
    public void Invalidate() {
        if( isSlideIn ) {
            int villageId = Assets.Script.Engine.Engine.Instance.VillageID;
            // A VillageID of -1 hides the channel button; SetTopInfomation, called from the
            // mission request below, hides it again when the player is in a guild.
            channelButton.gameObject.SetActive( villageId != -1 );
            channelButtonLabel.text = villageId.ToString();

            if( OnSliderEvent != null ) {
                OnSliderEvent();
            }

            foreach( var tween in slideTweens ) {
                tween.PlayForward();
            }
            RequestMissionUpdateAndInvalidateCommonMenuButtons();

            var gm = Assets.Script.Engine.Engine.Instance.GuildManager;
            if( gm.HasJoinedGuild() ) {
                // The guild reply only triggers a badge redraw through OnReceivedGuildInfo.
                gm.SendGuildInfoRequestPacket( gm.myGuildInfo.GuildID, false, OnReceivedGuildInfo );
            }
        } else {
            foreach( var tween in slideTweens ) {
                tween.PlayReverse();
            }
            GoogleMenuButtonContainer.SetActive( false );
        }

        // The HUD modal is shown exactly while the bar is slid in.
        if( ModalOfHudScene ) {
            ModalOfHudScene.SetActive( isSlideIn );
        }
    }

    private void OnReceivedGuildInfo( bool succeeded, GuildInfoRequestPacket sent, GuildInfoConfirmPacket received ) {
        InvalidateCommonMenuButtons();
    }

    public void Show( bool isShow_ ) {
        // Ignores repeated calls with the same value so the fade tween is not replayed.
        if( isShow == isShow_ )
            return;

        isShow = isShow_;

        if ( isShow )
            fadeInTween.PlayForward();
        else
            fadeInTween.PlayReverse();
    }

    public void Slide( bool isIn ) {
        slideGripToggle.value = isIn;
    }

    /// <summary>
    /// Each entry's list position becomes its grid index and click index; the camp or town entry is
    /// added only when one of those delegates is set, camp taking priority, and when neither is set
    /// every later entry sits one position lower.
    /// </summary>
    private void CreateCommonMenuButtons() {
        var commonButtonRendererDatas = new List<CommonMenuBarRendererDatas>();

        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "FriendIcon", UIStringDatas.GetStringData( UIStringDatas.StringData.Friend ), OnCreateFriendListDialog != null, 100005 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "SkillIcon", UIStringDatas.GetStringData( UIStringDatas.StringData.Skill ), true, 100026 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "MissionIcon", UIStringDatas.GetStringData( UIStringDatas.StringData.Mission ), true, 100028 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "itemicon", UIStringDatas.GetStringData( UIStringDatas.StringData.BuildUpItem ), true, 100030 ) );

        if( OnCampFireEnterDelegate != null ) {
            commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "town_camp", UIStringDatas.GetStringData( UIStringDatas.StringData.Camp ), OnCampFireEnterDelegate != null, 100009 ) );
        } else if( OnTownEnterDelegate != null ) {
            commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "VillageIcon", UIStringDatas.GetStringData( UIStringDatas.StringData.TownBtnLabel ), OnTownEnterDelegate != null, 100009 ) );
        }

        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "RangkingIcon", UIStringDatas.GetStringData( UIStringDatas.StringData.RankingTitle ), true, 6666666 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "kingdomicon", UIStringDatas.GetStringData( UIStringDatas.StringData.Kingdom ), true, 100029 ) );

        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "CampBtn01", UIStringDatas.GetStringData( UIStringDatas.StringData.Storage ), true, 100033 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "townicon_Event", UIStringDatas.GetStringData( UIStringDatas.StringData.MainNotice ), true, 6666666 ) );
        commonButtonRendererDatas.Add(new CommonMenuBarRendererDatas( "lobi_appicon", UIStringDatas.GetString( UIStringDatas.StringData.Lobi ), true, 200001 ) );

        // The array keeps the renderers so InvalidateCommonMenuButtons can reach them by index.
        commonButtonGridItems = new VillageMenuRenderer[commonButtonRendererDatas.Count];
        for( int i = 0; i < commonButtonRendererDatas.Count; i++ ) {
            var item = GameObject.Instantiate(commonButtonGridItemPrefab) as VillageMenuRenderer;
            item.transform.parent = commonButtonsGrid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.name = "menuRenderer" + i;
            commonButtonGridItems[i] = item.GetComponent<VillageMenuRenderer>();

            item.SetData(i, commonButtonRendererDatas[i], OnClickCommonMenuButton);

            // On an iOS review server the entry at position 8 is hidden, which is the main notice
            // entry when a camp or town entry is present.
            if ( Assets.Script.Engine.Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview && i == 8 ) {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing while the HUD blocks button events; after the switch the bar slides out by
    /// clearing the toggle, which runs Invalidate.
    /// </summary>
    private void OnClickCommonMenuButton(int index) {
        if( Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.IsPossibleButtonEvent == false )
            return;

        if( ButtonClickEvent != null ) {
            ButtonClickEvent();
        }

        // With a camp or town entry present, case 3 opens making, 4 enters camp or town, 5
        // requests rankings, 7 opens storage, 8 opens the event notice and 9 opens the community.
        switch( index ) {
            case VILLAGE_MENU_FRIENDS_INDEX:
                OnCreateFriendListDialog( 0 );
                break;

            case VILLAGE_MENU_SKILL_INDEX:
                uiContainer.CreateSkillDialog();
                break;

            case VILLAGE_MENU_MISSION_INDEX:
                OnCreateTimeLimitDialog();
                break;

            case 3:
                Assets.Script.Engine.Engine.Instance.UIContainer.CreateMakingDialog(0);
                break;

            case 4:
                if( OnCampFireEnterDelegate != null ) {
                    OnCampFireEnterDelegate();
                } else if( OnTownEnterDelegate != null ) {
                    OnTownEnterDelegate();
                }
                break;

            case 5:
                RequestRankingInfo();
                break;

            case VILLAGE_MENU_KINGDOM_INDEX:
                OnCreateMissionDialog( 0 );
                break;

            case 7:
                if( OnStorageDialog != null ) {
                    OnStorageDialog( StorageDispose );
                }
                break;

            case 8:
                if( OnEventNoticeDialog != null ) {
                    OnEventNoticeDialog();
                }
                break;

            case 9:
                LobiCommunityBridge.officialCommunityHandler();
                break;
        }

        slideGripToggle.value = false;
    }

    /// <summary>
    /// Empty completion handler passed to OnStorageDialog.
    /// </summary>
    void StorageDispose() { }

    /// <summary>
    /// Picks the icon sprite and size for the platform: 50x50 on iPhone, 52x40 elsewhere.
    /// </summary>
    void InitGameCenter() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			m_gameCenterIcon.spriteName = "ConnectIcon_GameCenter01";
			m_gameCenterIcon.width = 50;
			m_gameCenterIcon.height = 50;
		}
		else {
			m_gameCenterIcon.spriteName = "townicon_gamecenter";
			m_gameCenterIcon.width = 52;
			m_gameCenterIcon.height = 40;
		}
    }

    /// <summary>
    /// Routes clicks from the three social buttons by comparing the clicked GameObject; an
    /// unmatched object only plays the click sound.
    /// </summary>
    public void OnButtonClick(GameObject clickedObj) {
        if( ButtonClickEvent != null ) {
            ButtonClickEvent();
        }

        if( m_gamecenterButton.gameObject == clickedObj )
        {
            ClickGoogleGameCenter();
        }
        else if ( m_achievementsButton.gameObject == clickedObj )
        {
            SocialPlatform.Instance.ShowAchievementsUI();
        }
        else if ( m_leaderBoardButton.gameObject == clickedObj )
        {
            Util.DevLog("리더보드 버튼 클릭");
            SocialPlatform.Instance.ShowLeaderboard();
        }
    }

    /// <summary>
    /// Three outcomes: a linked and logged-in account opens achievements on iOS or toggles the
    /// Google sub-menu elsewhere; logged in but not linked starts the link request; not logged in
    /// starts authentication, which links on success.
    /// </summary>
    private void ClickGoogleGameCenter()
    {
        var accountList = Assets.Script.Engine.Engine.LoginedAccount;

        bool hasAccount = false;
        bool isLoggedIn = false;

        var platformId = Application.platform == RuntimePlatform.IPhonePlayer ? PlatformID.GAMECENTER_IOS : PlatformID.GOOGLE;
        isLoggedIn = SocialPlatform.Instance.IsLoggedIn( platformId );

        // hasAccount becomes true when the platform appears anywhere in the logged-in account
        // list.
        for( int i = 0; i < accountList.Length; ++i )
        {
            if(accountList[i] == platformId)
            {
                hasAccount = true;
            }
        }

        if( hasAccount && isLoggedIn )
        {
            if( platformId == PlatformID.GAMECENTER_IOS )
            {
                SocialPlatform.Instance.ShowAchievementsUI();
            }
            else
            {
                GoogleMenuButtonContainer.SetActive( !GoogleMenuButtonContainer.activeSelf );
            }
        }
        else if( isLoggedIn )
        {
            StartCoroutine( AddLoginAccountRequest( platformId ) );
        }
        else
        {
            SocialPlatform.Instance.Authenticate( platformId, OnAuthenticate );
        }
    }

    private void OnAuthenticate( bool success )
    {
        var platformId = Application.platform == RuntimePlatform.IPhonePlayer ? PlatformID.GAMECENTER_IOS : PlatformID.GOOGLE;

        if( success )
        {
            StartCoroutine( AddLoginAccountRequest( platformId ) );
        }
    }

    private IEnumerator AddLoginAccountRequest( PlatformID platformId )
    {
        // Polls once per frame until the platform reports a non-empty access token; if none ever
        // arrives, the coroutine keeps waiting.
        while( string.IsNullOrEmpty(SocialPlatform.Instance.GetAccessTokenWithLoginType( platformId )) )
        {
            yield return null;
        }

        // The previous token is kept so the failure callback can restore it; the request is sent
        // under the new token.
        string prevAccessToken = Assets.Script.Engine.Engine.AccessToken;
        Assets.Script.Engine.Engine.AccessToken = SocialPlatform.Instance.GetAccessTokenWithLoginType( platformId );

        var request = new AddLoginAccountRequestPacket();
        request.NewAccessToken = Assets.Script.Engine.Engine.AccessToken;
        request.Platform_ID = platformId;

        var boomerang = new PacketBoomerangForGameServer< AddLoginAccountRequestPacket, AddLoginAccountConfirmPacket >( request );

        StartCoroutine( boomerang.Go( this, confirm =>
        {
            if( confirm.IsSuccess )
            {
                // On success the guest login is dropped and the account list replaced with the
                // server's, so the next ClickGoogleGameCenter finds the platform linked.
                SocialPlatform.Instance.LogOut( PlatformID.GUEST );
                Assets.Script.Engine.Engine.LoginedAccount = confirm.PlatformTypeList;
            }
        }, false, fail =>
        {
            // On failure the platform is logged out and the old token restored.
            SocialPlatform.Instance.LogOut( platformId );

            Util.DevLogFormat( "AddLoginAccountRecieve fail. platform id:", platformId );

            Assets.Script.Engine.Engine.AccessToken = prevAccessToken;
        }, true ) );
    }


    /// <summary>
    /// Closes and forgets the tracked web view; does nothing when none is open.
    /// </summary>
    private void CloseWebView()
    {
        if(m_webView == null)
        {
            return;
        }

        Util.DevLog( "웹뷰 닫음." );
        m_webView.Close();
        m_webView = null;
    }

    /// <summary>
    /// Opens url with the given top margin and returns the view so the caller can close it later.
    /// </summary>
    private Webview OpenUrl(string url, int topYMargin)
    {
        Webview returnView = new Webview();
        returnView.Open(url,0,topYMargin,0,0,null);


        return returnView;
    }

    // Mission
    private void RequestMissionUpdateAndInvalidateCommonMenuButtons()
    {
        MissionStatusUpdateRequestPacket Packet = new MissionStatusUpdateRequestPacket();
        PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket> boomerang = new PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket>(Packet);
        
        // The confirm is handled when the reply arrives, while SetTopInfomation runs immediately
        // with the guild and village data already held.
        StartCoroutine( boomerang.Go( this, OnMissionStatusUpdateConfirmPacket, true ) );
        SetTopInfomation();
    }

    private void OnMissionStatusUpdateConfirmPacket(MissionStatusUpdateConfirmPacket packet)
    {
        var syncDatas = packet.UpdatedMissions;
        // Passes the updated missions to the engine's MissionManager.
        Assets.Script.Engine.Engine.Instance.MissionManager.AppendOrRefreshSyncData(syncDatas);
    }

    public void OnMissionsUpdated()
    {
        InvalidateCommonMenuButtons();
    }

    private void SetTopInfomation()
    {
        // Guild members see the guild name and mark instead of the channel button and label;
        // otherwise both follow the VillageID -1 rule.
        if(Assets.Script.Engine.Engine.Instance.GuildManager.HasJoinedGuild())
        {
            m_guildInfo.SetActive(true);
            channelButton.gameObject.SetActive(false);
            channelButtonLabel.gameObject.SetActive(false);
            m_guildNameLabel.text = Assets.Script.Engine.Engine.Instance.Player.GuildName;
            m_characterMark.SetGuildChangeMarkLabel(Assets.Script.Engine.Engine.Instance.Player.GuildMarkInfo);
            return;
        }
        m_guildInfo.SetActive(false);
        int villageId = Assets.Script.Engine.Engine.Instance.VillageID;
        channelButton.gameObject.SetActive(villageId != -1);
        channelButtonLabel.gameObject.SetActive(villageId != -1);
    }

    /// <summary>
    /// Skipped until the grid exists. Each new-icon flag is OR-ed into hasIcon, which drives the
    /// badge on the slide grip: friend requests for index 0, timed mission clears for index 2, and
    /// new kingdom stones or any diary tab with a clear count above zero for index 6.
    /// </summary>
    private void InvalidateCommonMenuButtons() {
        if( commonButtonGridItems == null )
            return;

        bool hasIcon = false;
        bool hasNewIcon = false;

        // The request list is read only once FriendsManager holds one; otherwise the friend entry
        // shows no new icon.
        if( Assets.Script.Engine.Engine.Instance.FriendsManager.HasSameTypeList( Assets.Script.FriendListType.RequestFriendList ) ) {
            hasNewIcon = Assets.Script.Engine.Engine.Instance.FriendsManager.GetList( Assets.Script.FriendListType.RequestFriendList ).Length > 0;
        }
        hasIcon = hasIcon || hasNewIcon;
        commonButtonGridItems[VILLAGE_MENU_FRIENDS_INDEX].DisplayNewIcon( hasNewIcon );

        // The skill entry always shows a count of 1.
        commonButtonGridItems[VILLAGE_MENU_SKILL_INDEX].DisplayCountIcon( 1 );

        hasNewIcon = Assets.Script.Engine.Engine.Instance.MissionManager.IsNormalMissionTimeLimitClearInfos();
        hasIcon = hasIcon || hasNewIcon;
        commonButtonGridItems[VILLAGE_MENU_MISSION_INDEX].DisplayNewIcon( hasNewIcon );

        bool hasKingdomStone = Assets.Script.Engine.Engine.Instance.KingdomStoneManager.GetNewStones().Length > 0;
        
        hasNewIcon = hasKingdomStone;

        var clearCounts = Assets.Script.Engine.Engine.Instance.MissionManager.GetClearCountForTab(MissionType.MISSION_TYPE_DIARY);
        for(int i = 0; i < clearCounts.Length; ++i)
        {
            if(clearCounts[i] > 0)
            {
                hasNewIcon = true;
                break;
            }
        }


        hasIcon = hasIcon || hasNewIcon || hasKingdomStone;
        commonButtonGridItems[VILLAGE_MENU_KINGDOM_INDEX].DisplayNewIcon(hasNewIcon);

        slideGripToggleBadge.SetActive( hasIcon );
    }

    private void LinkCafeDialog() {
        if( ButtonClickEvent != null ) {
            ButtonClickEvent();
        }

        // Confirming the notice runs ShowCafe, which opens the cafe page through
        // Application.OpenURL.
        uiContainer.CreateNoticeDialog( 0, UIStringDatas.GetStringData( UIStringDatas.StringData.Notice ), 
                                        UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ), "공식카페로 이동 하시겠습니까?",
                                        ShowCafe, -1.0f, string.Empty, true, false, false );
    }


    private void ShowCafe()
    {
        Application.OpenURL( "http://community.example/official-cafe" );
    }

    private void CreateChannelMoveDialog() {
        if( ButtonClickEvent != null ) {
            ButtonClickEvent();
        }

        // Created once and kept; later clicks while it exists only play the sound, and its
        // OnChannelMove gets the OnChangeVillageDelegate value current at creation.
        if( channelMoveDialog == null ) {
            channelMoveDialog = GameObject.Instantiate( channelMoveDialogPrefab ) as ChannelMoveDialog;

            channelMoveDialog.transform.parent = transform;
            channelMoveDialog.transform.localScale = Vector3.one;

            channelMoveDialog.SetData( UIStringDatas.GetStringData( UIStringDatas.StringData.ChannelMove ), UIStringDatas.GetStringData( UIStringDatas.StringData.AreYouMoveChannel ), UIStringDatas.GetStringData( UIStringDatas.StringData.Move ) );
            channelMoveDialog.OnChannelMove += OnChangeVillageDelegate;
        }
    }

    /// <summary>
    /// Asks for last week's hall-of-fame ranking; the reply goes to RecieveRankingInfo.
    /// </summary>
    private void RequestRankingInfo() {
        var request = new LastWeekRankRequestPacket();
        request.RankType = RankType.HALL_OF_FAME;

        var boomerang = new PacketBoomerangForGameServer< LastWeekRankRequestPacket, LastWeekRankConfirmPacket >( request );

        StartCoroutine( boomerang.Go( this, RecieveRankingInfo, true ) );
    }

    private void RecieveRankingInfo(LastWeekRankConfirmPacket packet) {
        // Only a Result of 0 is handled: a non-empty ranker list opens the ranking dialog with
        // onUseBuffEvent, an empty one shows a no-ranking notice, and any other result shows
        // nothing.
        if( packet.Result == 0 ) {
            if( packet.RankerInfoList.Length > 0 ) {
                uiContainer.CreateRankingListDialog( packet.RankerInfoList, packet.MyRankInfo, packet.SpeechInfoList, packet.EnableCheer, packet.EnableActivate, packet.Ratio, onUseBuffEvent );
            }
            else {
                Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(
                                 0, UIStringDatas.GetStringData( UIStringDatas.StringData.RankingTitle ),
                                 UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ),
                                 UIStringDatas.GetStringData( UIStringDatas.StringData.NoRankingNotice ) );
            }
        }
    }
}
