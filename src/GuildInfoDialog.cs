/*
 * Shows one guild's details in a tabbed dialog and lets the player join, leave, post on the board,
 * claim attendance rewards and open the admin, mission, ranking and battle panels.
 * SetTargetGuildId stores the guild to show and asks the GuildManager for its info;
 * OnReceiveGuildInfo copies the returned guild and member list into targetGuildInfo and
 * targetGuildMemberInfos, which every later refresh reads. The first valid response builds the tab
 * buttons, and only after that are the info labels, tab badges and member list drawn. Every tab
 * except info, and most buttons, require the shown guild to be the player's own, which
 * CheckIsMyGuild enforces. The village's creature marks and speech bubbles are hidden while the
 * dialog is open and shown again on exit, dispose or leaving the guild.
 */
using ServerLibrary.Packets;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildInfoDialog : DialogComponent
{
    /// <summary>
    /// Tab indexes: values are compared with the index passed to OnTabSelected and used directly as
    /// indexes into tabContainer.tabbuttons, so INFO is 0, ADMIN is 1 and BATTLE is 5.
    /// </summary>
    public enum GUILD_TAB_TYPE
    {
        INFO,       // 정보
        ADMIN,      // 관리
        BOARD,      // 게시판
        MISSION,    // 임무
        RANKING,    // 기여도 랭킹
        BATTLE,     // 전투(길드대전)
        MAX
    }

    protected override void Awake()
    {
        // The top goods bar is created only once per dialog instance and parented under this
        // dialog with unit scale.
        if (m_topGoodsBar == null)
        {
            // A player with no guild (own GuildID equal to GuildID.Invalid) gets a bar with only
            // the exit control; a guild member gets the guild union variant.
            TopGoodsBarType type = Assets.Script.Engine.Engine.Instance.GuildManager.myGuildInfo.GuildID == GuildID.Invalid ? TopGoodsBarType.ExitOnly : TopGoodsBarType.GuildUnionHousePopulation;
            m_topGoodsBar = UnityEngine.Object.Instantiate(m_topGoodsBarPrefab) as TopGoodsBar;
            m_topGoodsBar.transform.parent = this.transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTitle), OnExitButtonClick, OnCleateShopDialog, null, type);
        }
        // Handlers are attached here so that the member list and tab clicks are routed to this
        // dialog before any data arrives.
        guildMemberList.onInitializeItem += OnInitializeGuildMemberItemRenderer;
        tabContainer.OnTabSelected += OnTabSelected;

        // The member list starts in the true sort direction; ToggleSortGuileMember flips it.
        guildMemberOrderByIncreaseDate = true;

        flagTexture.SetTextureName("flag_guild");
        m_flagProp.GetComponent<UITextureLoaderFromAssetBundle>().SetTextureName("flag_back");

        // The admin dialog must be found and wired here, because OnTabSelected and OnButtonClick
        // call m_AdminDialog without checking it for null.
        InitAdminDialog();
    }

    private void InitAdminDialog()
    {
        // The admin panel is a component on this same GameObject, not a separate dialog.
        m_AdminDialog = GetComponent<GuildInfoAdminDialog>();

        // The admin panel can ask this dialog to refresh the tab badges and to close it.
        m_AdminDialog.OnInvalidateGuildTabbuttons += InvalidateGuildTabbuttons;
        m_AdminDialog.OnClose += OnClose;
    }

    private void OnClose()
    {
        fadeOutEffect();
    }

    #region 전투 탭
    private bool IsGuildBattleTab()
    {
        // The battle tab is enabled by any nonzero value of the UseGuildBattleTab formula; a value
        // of 0 turns it off.
        int fomulaValue = GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.UseGuildBattleTab).Value;
        if (fomulaValue == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps a BATTLE tab click when the battle tab is off: with the formula at 0, index 5 becomes 1
    /// (ADMIN), so OnTabSelected opens the admin panel instead.
    /// </summary>
    private int GuildBattleTabIndexToAdmin()
    {
        return IsGuildBattleTab() ? (int)GUILD_TAB_TYPE.BATTLE : (int)GUILD_TAB_TYPE.ADMIN;
    }

    /// <summary>
    /// Index of the button that carries the admin badge: 1 when the battle tab is on, 5 when it is
    /// off.
    /// </summary>
    private int GetAdminTabIndex()
    {
        return IsGuildBattleTab() ? (int)GUILD_TAB_TYPE.ADMIN : (int)GUILD_TAB_TYPE.BATTLE;
    }
    #endregion

    /// <summary>
    /// Guard used before any member-only action; on failure it shows an alert whose confirm and
    /// close callbacks both fade the dialog out.
    /// </summary>
    private bool CheckIsMyGuild()
    {
        if (IsMyGuild() == false)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                          UIStringDatas.GetStringData(UIStringDatas.StringData.GuildHasNotJoinedAlert),
                                                                          () => fadeOutEffect(), () => fadeOutEffect(), IconOption.Normal);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Entry point from outside: hides village overlays, remembers the guild and the tab to select
    /// once the tabs exist, then requests the guild info.
    /// </summary>
    public void SetTargetGuildId(GuildID guildId, int initTabIndex)
    {
        SetVillageUIAlpha(false);

        targetGuildInfo.GuildID = guildId;
        this._initTabIndex = initTabIndex;
        RequestGuildInfo();
    }

    private void OnTabSelected(int i)
    {
        // The help button is shown only on the INFO tab; this test uses the raw index before the
        // BATTLE remap below.
        questionButton.gameObject.SetActive(i == (int)GUILD_TAB_TYPE.INFO);

        // Only index 5 is remapped; with the battle tab off it becomes ADMIN, otherwise it stays
        // BATTLE.
        i = i == (int)GUILD_TAB_TYPE.BATTLE ? GuildBattleTabIndexToAdmin() : i;

        switch ((GUILD_TAB_TYPE)i)
        {
            case GUILD_TAB_TYPE.INFO:
                // The INFO tab re-requests the guild from the server on each selection, and the
                // member list is redrawn from the data already held.
                RequestGuildInfo();
                InvalidateGuildMembers();
                break;
            case GUILD_TAB_TYPE.BOARD:
                // Each tab after INFO returns early when the guild isn't the player's, leaving the
                // alert from CheckIsMyGuild on screen.
                if (CheckIsMyGuild() == false) { return; }

                RequestGuildBoard();
                break;
            case GUILD_TAB_TYPE.ADMIN:
                if (CheckIsMyGuild() == false) { return; }

                m_AdminDialog.Initialize();
                break;
            case GUILD_TAB_TYPE.MISSION:
                if (CheckIsMyGuild() == false) { return; }
                
                InitMissionDialog();
                break;
            case GUILD_TAB_TYPE.RANKING:
                if (CheckIsMyGuild() == false) { return; }

                InitRankingDialog();
                break;
            case GUILD_TAB_TYPE.BATTLE:
                if (CheckIsMyGuild() == false) { return; }

                InitVersusDialog();
                break;
        }
    }

    #region 미션
    private void InitMissionDialog()
    {
        m_MissionDialog.OpenDialog();
        // The badge refresh callback is handed to the mission panel only the first time, so
        // reopening the tab does not replace an existing one.
        if (m_MissionDialog.m_invalidateGuildTabbuttons == null)
        {
            m_MissionDialog.m_invalidateGuildTabbuttons = InvalidateGuildTabbuttons;
        }
    }
    #endregion

    #region 랭킹 기여도
    private void InitRankingDialog()
    {
        m_RankingDialog.OpenDialog();
    }
    #endregion

    #region 길드 전투
    private void InitVersusDialog()
    {
        m_VersusDialog.OpenDialog();
    }
    #endregion

    private void InvalidateGuildTabbuttons()
    {
        // The admin badge shows when the manager holds at least one pending accept entry.
        bool hasAcceptInfos = Assets.Script.Engine.Engine.Instance.GuildManager.myGuildAcceptInfos.Count > 0;

        // Each badge write is bounded by the tab count because InitializeGuildInfo may build fewer
        // buttons than GUILD_TAB_TYPE has values.
        if (GetAdminTabIndex() < tabContainer.tabbuttons.Count)
        {
            tabContainer.tabbuttons[GetAdminTabIndex()].newIconVisible = hasAcceptInfos;   // 관리 새콘
        }

        // The mission badge uses IsGuildMissionClear by default, and IsGuildMissionClearNotWeekly
        // when the UseGuildMissionWeeklyTab formula value is 0.
        var hasNotMissionClear = Assets.Script.Engine.Engine.Instance.GuildManager.IsGuildMissionClear();
        var formularInfo = GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.UseGuildMissionWeeklyTab);
        if (formularInfo.Value.Equals(0))
        {
            hasNotMissionClear = Assets.Script.Engine.Engine.Instance.GuildManager.IsGuildMissionClearNotWeekly();
        }

        if ((int)GUILD_TAB_TYPE.MISSION < tabContainer.tabbuttons.Count)
        {
            tabContainer.tabbuttons[(int)GUILD_TAB_TYPE.MISSION].newIconVisible = hasNotMissionClear;   // 임무 새콘
        }

        // 베타 아이콘 노출
        if ((int)GUILD_TAB_TYPE.BATTLE < tabContainer.tabbuttons.Count)
        {
            // The beta marker on the battle button is hidden only for the IosReview server type
            // and shown for every other server type.
            if (Assets.Script.Engine.Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
            {
                tabContainer.tabbuttons[(int)GUILD_TAB_TYPE.BATTLE].betaIconVisible = false;
            }
            else
            {
                tabContainer.tabbuttons[(int)GUILD_TAB_TYPE.BATTLE].betaIconVisible = true;
            }
        }
    }

    public void OnButtonClick(GameObject target)
    {
        // The first chain handles buttons that work without membership: help, sort, join and the
        // rewards help; any other target requires membership and stops here if the player isn't in
        // this guild.
        if (target == questionButton.gameObject)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Guild, SubHelpType.Help_Guild_1);
        }
        else if (target == guildMemberSortButton.gameObject)
        {
            ToggleSortGuileMember();
        }
        else if (target == guildInfoJoinButton.gameObject)         // 소속되지않았을 때, 가입버튼 노출
        {
            // Joining is offered only when viewing a guild the player isn't in; the join button
            // itself is shown only when the player has no valid guild.
            if (IsMyGuild() == false)
            {
                TryToJoinToGuild(targetGuildInfo.GuildID, targetGuildInfo.GuildProveMethod, targetGuildInfo.GuildName);
            }
        }
        else if (target == guildMemberHelpButton.gameObject)
        {
            OpenGuildRewardsInfoDialog();
        }
        else
        {
            if (CheckIsMyGuild() == false) { return; }
        }

        // Second routing chain; any target not matched here, including those matched in the first
        // chain, is forwarded to the admin panel's own handler.
        if (target == guildInfoLeaveButton.gameObject)
        {
            OnConfirmLeaveGuildDialog();
        }
        else if (target == guildMemberAttendRewardsButton.gameObject)
        {
            RequestAttendRewards();
        }
        else if (target == guildBoardSubmitButton.gameObject)
        {
            WriteGuildBoard();
        }
        else
        {
            m_AdminDialog.OnButtonClick(target);
        }
    }

    #region 상점
    /// <summary>
    /// Called by the top goods bar's shop callback with the shop index and passes it to whatever
    /// the opener assigned to ShowShopDialog.
    /// </summary>
    private void OnCleateShopDialog(int index)
    {
        ShowShopDialog(index);
    }
    #endregion

    public void CloseGuildInfoDialog()
    {
        Dispose();
    }

    /// <summary>
    /// Village overlays are restored before the fade so they come back even if the fade path skips
    /// Dispose.
    /// </summary>
    public void OnExitButtonClick()
    {
        SetVillageUIAlpha(true);
        fadeOutEffect();
    }

    /// <summary>
    /// Runs the opener's dispose callback, if any, then restores village overlays before the base
    /// teardown; OnLeaveGuild clears that callback first so it is not invoked after leaving.
    /// </summary>
    protected override void Dispose()
    {
        if (m_dialogDisposeEvent != null)
        {
            m_dialogDisposeEvent();
        }
        SetVillageUIAlpha(true);

        base.Dispose();
    }

    /// <summary>
    /// Compares the player's own guild id with the shown guild; every member-only check in the
    /// dialog goes through this.
    /// </summary>
    private bool IsMyGuild()
    {
        return Assets.Script.Engine.Engine.Instance.GuildManager.myGuildInfo.GuildID ==
               targetGuildInfo.GuildID;
    }

    private bool AmIMaster()
    {
        // Leader status counts only for the player's own guild: the leader id must equal the local
        // user's id.
        return IsMyGuild() && targetGuildInfo.LeaderUserID == Assets.Script.Engine.Engine.Instance.UserID;
    }

    private bool TryFindMaster(out GuildMemberInfo master)
    {
        return TryFindMember(targetGuildInfo.LeaderUserID, out master);
    }

    /// <summary>
    /// Linear scan of the last received member list, returning the first member whose UserID
    /// matches.
    /// </summary>
    private bool TryFindMember(UserID userId, out GuildMemberInfo member)
    {
        foreach (var memberInfo in targetGuildMemberInfos)
        {
            if (memberInfo.UserID == userId)
            {
                member = memberInfo;
                return true;
            }
        }
        // On a miss the out value is a default GuildMemberInfo, so callers must test the return
        // value before using it.
        member = new GuildMemberInfo();
        return false;
    }

    private void RequestGuildInfo()
    {
        // The reply arrives in OnReceiveGuildInfo.
        Assets.Script.Engine.Engine.Instance.GuildManager.SendGuildInfoRequestPacket(targetGuildInfo.GuildID, false, OnReceiveGuildInfo);
    }

    private void OnReceiveGuildInfo(bool succeeded, GuildInfoRequestPacket sent, GuildInfoConfirmPacket received)
    {
        // A failed request closes the dialog rather than showing stale or empty data.
        if (succeeded == false)
        {
            fadeOutEffect();
            return;
        }

        targetGuildInfo = received.GuildInfo;
        // The member list is copied into a new List, so the Sort in InvalidateGuildMembers
        // reorders this dialog's list and not the packet's collection.
        targetGuildMemberInfos = new List<GuildMemberInfo>(received.GuildMemberInfos);

        // Order matters: the tabs must exist before InvalidateGuildTabbuttons sets their badges,
        // and the info must be stored before the labels and member list read it.
        InitializeGuildInfo();
        InvalidateGuildInfo();
        InvalidateGuildTabbuttons();
        InvalidateGuildMembers();
    }

    /// <summary>
    /// The admin tab is offered if the player's grade has at least one of these seven privileges.
    /// </summary>
    private bool CanShowAdminTab()
    {
        return (cachedMyGuildPrivilege.ChangeName || cachedMyGuildPrivilege.ChangeGrade || cachedMyGuildPrivilege.ChangeNotify ||
               cachedMyGuildPrivilege.AcceptRequest || cachedMyGuildPrivilege.AcceptCancel || cachedMyGuildPrivilege.ProveMethod || cachedMyGuildPrivilege.ForceLeave);
    }

    private void InitializeGuildInfo()
    {
        // Builds the tabs only once: an invalid guild or an already populated tab container skips
        // the rest, so INFO refreshes do not rebuild or reselect tabs.
        if (targetGuildInfo.IsValidGuildInfo() == false || tabContainer.tabbuttons.Count > 0)
        {
            return;
        }

        var tabbuttonNames = new List<string>();
        tabbuttonNames.Add(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTabnameInfo));
        // The tab name list is INFO alone, or INFO plus ADMIN when viewing the player's own guild
        // with at least one admin privilege.
        if (IsMyGuild() && CanShowAdminTab())
        {
            tabbuttonNames.Add(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTabnameAdmin));
        }
        tabContainer.SetTabbuttonText(tabbuttonNames.ToArray());
        // The initial tab from SetTargetGuildId is applied only here, after the buttons exist.
        tabContainer.selectedTabbuttonIndex = _initTabIndex;

        // With the battle formula at 0, the tab at index 5 is removed from the container.
        if (IsGuildBattleTab() == false)
        {
            tabContainer.RemoveTab((int)GUILD_TAB_TYPE.BATTLE);
        }
    }

    [Header("탭-길드 정보")]
    public UILabel guildInfoTitleGradeLabel;
    public UILabel guildInfoTitleLevelLabel;
    public UILabel guildInfoTitleGuildNameLabel;
    public UILabel guildInfoMemberCountLabel;
    public UILabel guildInfoJoinMethodLabel;            // 소속방식
    public UILabel guildInfoMasterUserNameLabel;        // 길드 마스터 이름
    public UILabel guildInfoMasterLevelLabel;           // 길드 마스터 레벨
    public UILabel guildInfoMasterCreatureNameLabel;    // 단장 캐릭터 이름
    public UILabel guildInfoGradeLabel;
    public UILabel guildInfoLevelLabel;
    public UILabel guildInfoExpLabel;
    public UILabel guildGoldLabel;                      // 길드 골드 
    public UILabel guildGoldTitleLabel;                 // 길드 골드 타이틀

    public UIProgressBar guildInfoExpProgressbar;

    public UITextureLoaderFromAssetBundle flagTexture;
    public UITextList guildInfoNotificationLabel;
    public UIScrollView guildInfoNotificationScrollView;

    public UIButton guildInfoJoinButton;
    public UIButton guildInfoLeaveButton;

    public LevelBackground guildInfoMasterLevelObject;

    [Header("길드 깃발")]
    public GameObject m_flagProp;
    public UIButton m_viewPlusButton;
    public UISprite m_viewPlusButtonSprite;
    public UIWidget m_flagClipWidget;
    private void InvalidateGuildInfo()
    {
        guildInfoTitleGradeLabel.text = targetGuildInfo.GuildLevel.ToGuildGradeString();
        guildInfoTitleLevelLabel.text = Util.MakeReadableLevel(targetGuildInfo.GuildLevel.RawValue);
        guildInfoTitleGuildNameLabel.text = targetGuildInfo.GuildName;

        // When the shown guild is the player's own, the player's displayed guild name and emblem
        // are refreshed from the server copy.
        if (Assets.Script.Engine.Engine.Instance.GuildManager.myGuildInfo.GuildID == targetGuildInfo.GuildID)
        {
            Assets.Script.Engine.Engine.Instance.Player.SetMyGuildName(targetGuildInfo.GuildName, string.Empty);

            GuildEmblemMiniInfo guildMark;
            guildMark.MainIndex = targetGuildInfo.GuildEmblem.MainIndex;
            guildMark.MainColor = targetGuildInfo.GuildEmblem.MainColor;
            guildMark.BaseInnerColor = targetGuildInfo.GuildEmblem.BaseInnerColor;
            guildMark.BaseOutterColor = targetGuildInfo.GuildEmblem.BaseOutterColor;
            Assets.Script.Engine.Engine.Instance.Player.SetMyGuildMark(guildMark);
        }

        var guildLevelInfo = GuildLevelTable.GetGuildLevelInfo(targetGuildInfo.GuildLevel);
        var memberCountFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogMemberCountFormat);
        // Shows current member count against the level's member cap; for example 18 members at a
        // cap of 30 fill the format with 18 and 30.
        guildInfoMemberCountLabel.text = string.Format(memberCountFormat, targetGuildMemberInfos.Count, guildLevelInfo.Max_Member);
        guildInfoJoinMethodLabel.text = targetGuildInfo.GuildProveMethod.GetString();

        guildGoldTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildGoldMoney);
        // Group separators with at least one digit: 1234567 shows as 1,234,567 and 0 shows as 0.
        guildGoldLabel.text = targetGuildInfo.GuildGold.ToString("##,##0");

        GuildMemberInfo guildMaster;
        // If the leader isn't in the member list, the master labels keep whatever text they had
        // before.
        if (TryFindMaster(out guildMaster))
        {
            guildInfoMasterUserNameLabel.text = guildMaster.UserName;
            guildInfoMasterLevelObject.SetData(guildMaster.Level);
            guildInfoMasterCreatureNameLabel.text = guildMaster.CreatureName;

        }
        guildInfoGradeLabel.text = targetGuildInfo.GuildLevel.ToGuildGradeString();
        guildInfoLevelLabel.text = Util.MakeReadableLevel(targetGuildInfo.GuildLevel.RawValue);

        // CalcGuildExp gives a fraction used both as the bar value and as a whole percentage, so
        // 0.456 fills the bar about halfway and reads as about 46 percent.
        var expProgress = GuildLevelTable.CalcGuildExp(targetGuildInfo.GuildLevel, targetGuildInfo.GuildExp);
        guildInfoExpProgressbar.value = expProgress;
        guildInfoExpLabel.text = expProgress.ToString("P0");
        InitNotification();

        // Join is shown whenever the player has no valid guild, whichever guild is displayed.
        guildInfoJoinButton.gameObject.SetActive(!Assets.Script.Engine.Engine.Instance.GuildManager.myGuildInfo.IsValidGuildInfo());
        // Leave is shown only to a member who isn't the leader.
        guildInfoLeaveButton.gameObject.SetActive(IsMyGuild() && !AmIMaster());

        InitGuildFlagObject(targetGuildInfo.GuildEmblem);
    }

    private void InitGuildFlagObject(GuildEmblemInfo myGuildFlag)
    {
        // The zoom state is reset first, so the check at the end of this method always takes the
        // zoom out branch and each refresh leaves the flag at its default size.
        m_isFlagZoomIn = false;
        // An existing flag object is reused and only its keys and colors are updated; otherwise
        // one is created on the first refresh.
        if (m_showWindowFlag != null)
        {
            m_showWindowFlag.SetFlagKey(myGuildFlag.BaseIndex);
            m_showWindowFlag.SetFlagMainMarkKey(myGuildFlag.MainIndex);
            m_showWindowFlag.SetFlagSubMarkKey(myGuildFlag.SubIndex);
            m_showWindowFlag.SetFlagBaseColor(Util.IntToColor(myGuildFlag.BaseInnerColor));
            m_showWindowFlag.SetFlagLineColor(Util.IntToColor(myGuildFlag.BaseOutterColor));
            m_showWindowFlag.SetFlagMainMarkColor(Util.IntToColor(myGuildFlag.MainColor));
            m_showWindowFlag.SetFlagSubMarkColor(Util.IntToColor(myGuildFlag.SubColor));
        }
        else
        {
            GuildFlagDialog.GuildFlagInformation myGuildInfo;
            // Flag layout: m_ID holds base, main mark and sub mark keys in that order; m_color
            // holds inner base, outer line, main mark and sub mark colors.
            myGuildInfo.m_ID = new int[3];
            myGuildInfo.m_color = new UnityEngine.Color[4];
            myGuildInfo.m_ID[0] = myGuildFlag.BaseIndex;
            myGuildInfo.m_ID[1] = myGuildFlag.MainIndex;
            myGuildInfo.m_ID[2] = myGuildFlag.SubIndex;
            myGuildInfo.m_color[0] = Util.IntToColor(myGuildFlag.BaseInnerColor);
            myGuildInfo.m_color[1] = Util.IntToColor(myGuildFlag.BaseOutterColor);
            myGuildInfo.m_color[2] = Util.IntToColor(myGuildFlag.MainColor);
            myGuildInfo.m_color[3] = Util.IntToColor(myGuildFlag.SubColor);

            // The flag is turned 180 degrees on Y, and its position is overridden below by the
            // anchor's local position.
            m_showWindowFlag = CreateShowWindowFlag(myGuildInfo, Vector3.one, Quaternion.Euler(0, 180, 0), true);

            // These child names must exist under this dialog; the flag is parented under
            // TabGuildInfo/GuildFlagObject and placed on its Anchor child.
            m_showWindowFlag.transform.parent = gameObject.transform.FindChild("TabGuildInfo").FindChild("GuildFlagObject");
            m_showWindowFlag.gameObject.transform.localScale = new Vector3(108, 108, 200);
            m_showWindowFlag.gameObject.transform.localPosition = m_showWindowFlag.transform.parent.FindChild("Anchor").localPosition;

            // Clipping is tied to m_flagClipWidget through the UI camera so the 3D flag is cut to
            // the widget's area.
            m_showWindowFlag.setClipCoordFromWidget(Assets.Script.Engine.Engine.Instance.UICamera, m_flagClipWidget);
        }

        if (m_isFlagZoomIn)
        {
            SetFlagZoomIn();
        }
        else
        {
            SetFlagZoomOut();
        }
    }

    /// <summary>
    /// Instantiates the flag prefab and applies the keys and colors from info in the index order
    /// used by InitGuildFlagObject; the prefab must carry a GuildFlagScirpt component.
    /// </summary>
    private GuildFlagScirpt CreateShowWindowFlag(GuildFlagDialog.GuildFlagInformation info, Vector3 position, Quaternion rotation, bool isMyself)
    {
        GameObject flagObject = (GameObject)GameObject.Instantiate(m_flagPrefab, position, rotation);
        GuildFlagScirpt flagScript = flagObject.GetComponent<GuildFlagScirpt>();
        flagScript.SetFlagKey(info.m_ID[0]);
        flagScript.SetFlagMainMarkKey(info.m_ID[1]);
        flagScript.SetFlagSubMarkKey(info.m_ID[2]);
        flagScript.SetFlagBaseColor(info.m_color[0]);
        flagScript.SetFlagLineColor(info.m_color[1]);
        flagScript.SetFlagMainMarkColor(info.m_color[2]);
        flagScript.SetFlagSubMarkColor(info.m_color[3]);

        return flagScript;
    }

    private void SetGuildFlagObject(bool isActive)
    {
        m_flagObject.SetActive(isActive);
    }

    /// <summary>
    /// Toggles the village's creature mark and speech bubble containers: false while this dialog is
    /// open, true when it closes.
    /// </summary>
    private void SetVillageUIAlpha(bool isActive)
    {
        Assets.Script.Engine.Engine.Instance.UIContainer.m_cretureMarkContainer.SetContainerVisibleMode(isActive);
        Assets.Script.Engine.Engine.Instance.UIContainer.m_speechBubbleContainers.SetContainerVisibleMode(isActive);
    }

    /// <summary>
    /// Toggles between the two flag sizes and swaps the button icon to show the opposite action.
    /// </summary>
    public void OnViewPlusButton(GameObject target)
    {
        if (m_isFlagZoomIn)
        {
            SetFlagZoomOut();
        }
        else
        {
            SetFlagZoomIn();
        }
    }

    private void SetFlagZoomIn()
    {
        m_isFlagZoomIn = true;
        m_viewPlusButtonSprite.spriteName = "zoomOut_icon";
        m_viewPlusButton.normalSprite = "zoomOut_icon";
        // Zoomed in, the flag is scaled from 108 to 190 and lowered by 150 units (15 times 10)
        // from the anchor's y, keeping its x and z.
        m_showWindowFlag.gameObject.transform.localScale = new Vector3(190, 190, 200);
        m_showWindowFlag.gameObject.transform.localPosition = new Vector3(m_showWindowFlag.gameObject.transform.localPosition.x, m_showWindowFlag.transform.parent.FindChild("Anchor").localPosition.y - 15f * 10, m_showWindowFlag.gameObject.transform.localPosition.z);

        // The flag prop is hidden while zoomed in and shown again by SetFlagZoomOut.
        m_flagProp.SetActive(false);
    }

    private void SetFlagZoomOut()
    {
        m_isFlagZoomIn = false;
        m_viewPlusButtonSprite.spriteName = "zoomIn_icon";
        m_viewPlusButton.normalSprite = "zoomIn_icon";
        // Zoom out restores the creation scale of 108 and puts the flag back on the anchor.
        m_showWindowFlag.gameObject.transform.localScale = new Vector3(108, 108, 200);
        m_showWindowFlag.gameObject.transform.localPosition = m_showWindowFlag.transform.parent.FindChild("Anchor").localPosition;

        m_flagProp.SetActive(true);
    }

    private void InitNotification()
    {
        guildInfoNotificationLabel.textLabel.text = targetGuildInfo.GuildNotify;
        // The label is marked dirty after the text change and the scroll view is reset to its
        // start position.
        guildInfoNotificationLabel.textLabel.SetDirty();

        guildInfoNotificationScrollView.ResetPosition();
    }

    private void TryToJoinToGuild(GuildID guildId, GuildProveMethod method, string guildName)
    {
        // The manager runs its own checks before sending the join request; the reply comes to
        // OnJoinedGuild.
        Assets.Script.Engine.Engine.Instance.GuildManager.CheckBeforeSendGuildJoinRequestPacket(guildId, method, guildName, OnJoinedGuild);
    }

    private void OnJoinedGuild(bool succeeded, GuildJoinRequestPacket sent, GuildJoinConfirmPacket received)
    {
        if (succeeded == false)
        {
            return;
        }

        // Automatic approval means the player is already a member, so closing the alert reopens
        // the dialog as the player's own guild; manual approval only reports that the request was
        // sent.
        if (received.GuildProveMethod == GuildProveMethod.Auto)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                          UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSucceededJoiningGuildAlert, received.GuildInfo.GuildName),
                                                                          OnCloseJoinedGuildAlert, OnCloseJoinedGuildAlert, IconOption.Normal);
        }
        else if (received.GuildProveMethod == GuildProveMethod.Manual)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                          UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSubmittedJoiningGuildAlert), null, null,
                                                                          IconOption.Normal);
        }
        // Redrawn on any successful reply so the join and leave buttons follow the player's new
        // guild state.
        InvalidateGuildInfo();
    }

    /// <summary>
    /// Closes this dialog and any open guild list dialog, then opens a fresh guild info dialog for
    /// the player's new guild on tab 0.
    /// </summary>
    private void OnCloseJoinedGuildAlert()
    {
        fadeOutEffect();
        var guildListDialog = UnityEngine.Object.FindObjectOfType<GuildListDialog>();
        if (guildListDialog != null)
        {
            guildListDialog.fadeOutEffect();
        }
        Assets.Script.Engine.Engine.Instance.UIContainer.CreateGuildInfoDialog(Assets.Script.Engine.Engine.Instance.GuildManager.myGuildInfo.GuildID, 0);
    }

    private void OnConfirmLeaveGuildDialog()
    {
        Assets.Script.Engine.Engine.Instance.UIContainer.CreateDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildLeaveAlertTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                      UIStringDatas.GetStringData(UIStringDatas.StringData.GuildLeaveQuestionMsg),
                                                                      () =>
                                                                      {
                                                                          // Membership is checked again when the player
                                                                          // confirms, not just when the confirm dialog opened.
                                                                          if (CheckIsMyGuild() == false)
                                                                          {
                                                                              return;
                                                                          }
                                                                          RequestLeaveGuild();
                                                                      }, null, IconOption.Normal);
    }

    private void RequestLeaveGuild()
    {
        Assets.Script.Engine.Engine.Instance.GuildManager.SendGuildLeaveRequestPacket(OnLeaveGuild);
    }

    private void OnLeaveGuild(bool succeeded, GuildLeaveRequestPacket sent, GuildLeaveConfirmPacket received)
    {
        if (succeeded)
        {
            // On success the dialog fades out and the player's guild name is cleared and the
            // emblem reset to -1 in each field.
            fadeOutEffect();

            Assets.Script.Engine.Engine.Instance.UIContainer.CreateDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildLeaveAlertTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                          UIStringDatas.GetStringData(UIStringDatas.StringData.GuildLeavedGuildAlert),
                                                                          null, null, IconOption.Normal);

            Assets.Script.Engine.Engine.Instance.Player.SetMyGuildName(string.Empty, string.Empty);
            GuildEmblemMiniInfo guildMark;
            guildMark.MainIndex = -1;
            guildMark.MainColor = -1;
            guildMark.BaseInnerColor = -1;
            guildMark.BaseOutterColor = -1;
            Assets.Script.Engine.Engine.Instance.Player.SetMyGuildMark(guildMark);
            // Cleared so that Dispose does not run the opener's callback after the player has
            // left.
            this.m_dialogDisposeEvent = null;

            // Also closes the guild map dialog, clears the village channel and restores village
            // overlays.
            Assets.Script.Engine.Engine.Instance.UIContainer.CloseGuildMapDialog();
            Assets.Script.Engine.Engine.Instance.ServerConnector.UpdateVillageChannel(null);
            SetVillageUIAlpha(true);
        }
    }

    [Header("탭-길드 멤버")]
    public UIWrapContentEx guildMemberList;         //< 길드원 목록
    public UIContainerProxy guildMemberSortButton;
    public UIContainerProxy guildMemberAttendRewardsButton;
    public UILabelHelper guildMemberCountLabel;
    public UIButton guildMemberHelpButton;          // 출석 현황 물음표 버튼
    public UILabelHelper guildMemberAttendedCountLabel;
    public GameObject guildMemberAttendArea;

    private List<GuildMemberInfo> targetGuildMemberInfos;
    /// <summary>
    /// True gives the order described in InvalidateGuildMembers and the up arrow on the sort
    /// button.
    /// </summary>
    private bool guildMemberOrderByIncreaseDate;
    /// <summary>
    /// Starts as an invalid guild until the first OnReceiveGuildInfo reply replaces it.
    /// </summary>
    private GuildInfo targetGuildInfo = GuildManager.MakeInvalidGuildInfo();

    private void InvalidateGuildMembers()
    {
        // Sorts by ConnectTime: with the flag true, b minus a puts larger values first, so members
        // with 200 and 100 end up 200 then 100; with the flag false the sign flips and 100 comes
        // first.
        targetGuildMemberInfos.Sort((GuildMemberInfo a, GuildMemberInfo b) =>
        {
            return (int)(b.ConnectTime - a.ConnectTime) * (guildMemberOrderByIncreaseDate ? 1 : -1);
        });

        // The sort button text is the date label, a space, then the up arrow for true or the down
        // arrow for false.
        guildMemberSortButton.SetText(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogMemberSortDate) + 
                                      (guildMemberOrderByIncreaseDate ? (" " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowUp)) : (" " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowDown))));

        guildMemberList.SetDatas(targetGuildMemberInfos, false);

        var guildLevelInfo = GuildLevelTable.GetGuildLevelInfo(targetGuildInfo.GuildLevel);
        guildMemberCountLabel.SetFormat(targetGuildMemberInfos.Count.ToString(), guildLevelInfo.Max_Member.ToString());
        guildMemberAttendArea.SetActive(IsMyGuild());
        // Attendance reads attended users over total members, and the attendance area is shown
        // only for the player's own guild.
        guildMemberAttendedCountLabel.SetFormat(targetGuildInfo.GuildAttendUserInfos.Length.ToString(), targetGuildMemberInfos.Count.ToString());


        GuildMemberInfo myGuildMemberInfo;
        // The rewards button appears only when viewing the player's own guild and the manager can
        // find the player's own member entry.
        if (IsMyGuild() && Assets.Script.Engine.Engine.Instance.GuildManager.FindMyGuildMemberInfo(out myGuildMemberInfo))
        {
            var guildRewardIndex = 0;
            GuildInfo myGuildInfo;
            if (Assets.Script.Engine.Engine.Instance.GuildManager.GetMyGuildInfo(out myGuildInfo))
            {
                // The reward tier comes from yesterday's attended user count and stays 0 if the
                // player's guild info can't be read.
                guildRewardIndex = GuildManager.GetGuildRewardIndexByAttendedUserCount(myGuildInfo.GuildLastDayUserCount);
            }

            // The tier is clamped to 0 through 2 for the three icons, so a tier of 5 shows the
            // last icon and a negative tier shows the first.
            guildMemberAttendRewardsButton.SetSpriteName(GUILD_ATTEND_REWARDS_ICONS[Mathf.Clamp(guildRewardIndex, 0, GUILD_ATTEND_REWARDS_ICONS.Length - 1)]);

            // The button stays visible but is enabled only while the player's entry allows
            // claiming the reward.
            guildMemberAttendRewardsButton.button.isEnabled = myGuildMemberInfo.IsAttendReward;
            guildMemberAttendRewardsButton.gameObject.SetActive(true);
        }
        else
        {
            guildMemberAttendRewardsButton.gameObject.SetActive(false);
        }
    }

    private void OnInitializeGuildMemberItemRenderer(GameObject go, int wrapIndex, int realIndex, object data)
    {
        var itemRenderer = go.GetComponent<GuildMemberItemRenderer>();
        var memberInfo = (GuildMemberInfo)data;
        // The attended today mark is shown only for the player's own guild.
        itemRenderer.SetData(memberInfo, IsMyGuild() && targetGuildInfo.IsAttendedMemberToday(memberInfo.UserID));
        itemRenderer.ClickCamp = OnClickCamp;
    }

    private void OnClickCamp(UserID userId, ClassID classId)
    {
        // The camp visit goes through the village logic if one is in the scene, otherwise through
        // a campfire logic; with neither, the click does nothing.
        var villageLogic = FindObjectOfType<VillageLogicScript>();
        if (villageLogic != null)
        {
            villageLogic.SendOtherPlayerCampFire(userId, OnReceivedOtherPlayerCampFire);
        }
        else
        {
            var campFireLogic = FindObjectOfType<CampFireLogicScript>();
            if (campFireLogic != null)
            {
                campFireLogic.SendOtherPlayerCampFire(userId, OnReceivedOtherPlayerCampFire);
            }
        }
    }

    private void OnReceivedOtherPlayerCampFire(bool isSuccess)
    {
        if (isSuccess)
        {
            // After a successful camp visit the village is told to reopen a guild dialog for this
            // guild on tab 0: the guild info type for the player's own guild, otherwise the
            // recommendation type.
            if (IsMyGuild())
            {
                Assets.Script.Engine.Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.GuildInfoDialog, targetGuildInfo.GuildID, 0);
            }
            else
            {
                Assets.Script.Engine.Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.RecommendationGuildInfoDialog, targetGuildInfo.GuildID, 0);
            }
        }
    }

    private void OpenGuildRewardsInfoDialog()
    {
        Assets.Script.Engine.Engine.Instance.UIContainer.CreateGuildRewardsInfoDialog();
    }

    /// <summary>
    /// Flips the sort direction and redraws the list and the arrow on the button.
    /// </summary>
    private void ToggleSortGuileMember()
    {
        guildMemberOrderByIncreaseDate = !guildMemberOrderByIncreaseDate;
        InvalidateGuildMembers();
    }

    private void RequestAttendRewards()
    {
        Assets.Script.Engine.Engine.Instance.GuildManager.SendGuildAttendRewardRequestPacket(OnAttendRewards);
    }
    //< 출석 보상 아이콘, index에 따라 단계별 보상 아이콘을 출력합니다.
    private static readonly string[] GUILD_ATTEND_REWARDS_ICONS = new string[] { "reward_box3", "reward_box2", "reward_box" };

    /// <summary>
    /// On success the reward is announced as sent to the mailbox, and the member list is redrawn to
    /// update the rewards button.
    /// </summary>
    private void OnAttendRewards(bool succeeded, GuildAttendRewardRequestPacket sent, GuildAttendRewardConfirmPacket received)
    {
        if (succeeded == false)
        {
            return;
        }

        Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(DialogOption.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.RewardSendToMailBox), null, -1, string.Empty, true, false, false);

        InvalidateGuildMembers();
    }

    #region 게시판
    [Header("탭-길드 게시판")]
    public GuildBoardItemRenderer guildBoardItemRenderer;
    public UIGrid guildBoardList;
    public UIInput guildBoardInput;
    public UIButton guildBoardSubmitButton;
    private GuildInfoAdminDialog m_AdminDialog;

    private void RequestGuildBoard()
    {
        // The board is redrawn from the manager's stored list whatever the succeeded flag says.
        Assets.Script.Engine.Engine.Instance.GuildManager.SendGuildNoticeBoardRequestPacket((bool succeeded, GuildNoticeBoardRequestPacket sent, GuildNoticeBoardConfirmPacket received) =>
        {
            InvalidateGuildBoard();
        });
    }

    private void InvalidateGuildBoard()
    {
        IList<GuildNoticeBoardInfo> items = Assets.Script.Engine.Engine.Instance.GuildManager.myGuildBoardInfos;
        // Posts are shown newest first by RegTime; the manager's own list is left in its order.
        var returnList = Assets.Script.Engine.Engine.Instance.GuildManager.myGuildBoardInfos.OrderByDescending(item => item.RegTime).ToList();
        items = returnList;

        // Item renderers are reused: extras are destroyed from the end, missing ones are added,
        // then every kept one gets its post; for example 5 renderers and 3 posts destroy children
        // 4 and 3, and 2 renderers and 4 posts add 2.
        var itemRendereres = guildBoardList.GetChildList();
        for (int i = itemRendereres.Count - 1; i >= items.Count; i--)
        {
            GameObject.Destroy(itemRendereres[i].gameObject);
        }

        for (int i = itemRendereres.Count; i < items.Count; i++)
        {
            GameObject itemRendererObject = NGUITools.AddChild(guildBoardList.gameObject, guildBoardItemRenderer.gameObject);
            var itemRenderer = itemRendererObject.GetComponent<GuildBoardItemRenderer>();
        }

        for (int i = 0; i < items.Count; ++i)
        {
            var itemRenderer = guildBoardList.GetChild(i).GetComponent<GuildBoardItemRenderer>();
            // A child without a GuildBoardItemRenderer is skipped rather than failing.
            if (itemRenderer != null)
                itemRenderer.SetData(items[i]);
        }

        // The grid is laid out again and the enclosing scroll view, if any, is reset to its start.
        guildBoardList.Reposition();

        var scrollView = NGUITools.FindInParents<UIScrollView>(guildBoardList.gameObject);
        if (scrollView != null)
            scrollView.ResetPosition();
    }

    private void WriteGuildBoard()
    {
        if (CheckIsMyGuild() == false) { return; }

        var contents = guildBoardInput.value;

        // Empty input is ignored and no request is sent.
        if (!string.IsNullOrEmpty(contents))
        {
            Assets.Script.Engine.Engine.Instance.GuildManager.SendGuildInsertNoticeBoardRequestPacket(contents, OnWriteGuildBoard);
        }
    }

    private void OnWriteGuildBoard(bool succeeded, GuildInsertNoticeBoardRequestPacket sent, GuildInsertNoticeBoardConfirmPacket received)
    {
        if (succeeded == false)
        {
            return;
        }

        // A successful post clears the input and redraws from the manager's current list without a
        // new board request.
        guildBoardInput.value = string.Empty;
        InvalidateGuildBoard();
    }
    #endregion

    #region 미션
    [Header("탭-미션 임무")]
    public GuildMissionDialog m_MissionDialog;
    #endregion

    #region 랭크
    [Header("탭-랭킹 기여도")]
    public GuildRankingDialog m_RankingDialog;
    #endregion

    #region 길드 전투
    [Header("탭- 길드 대전")]
    public GuildVersusDialog m_VersusDialog;
    #endregion

    /// <summary>
    /// Invoked from Dispose when set, and set to null after the player leaves the guild.
    /// </summary>
    public Action m_dialogDisposeEvent;

    /// <summary>
    /// Tab to select once the tabs are built, stored by SetTargetGuildId and applied in
    /// InitializeGuildInfo.
    /// </summary>
    private int _initTabIndex;

    #region 길드깃발 오브젝트

    /// <summary>
    /// Flag shown in the info tab; created by the first InitGuildFlagObject call and reused
    /// afterwards.
    /// </summary>
    private GuildFlagScirpt m_showWindowFlag;

    public GameObject m_flagPrefab;
    public GameObject m_flagObject;

    /// <summary>
    /// True while the flag is shown at the larger scale.
    /// </summary>
    private bool m_isFlagZoomIn;
    #endregion

    #region 상점
    /// <summary>
    /// Assigned by whoever opens the dialog and invoked with the shop index from the top goods bar.
    /// </summary>
    public Action<int> ShowShopDialog;
    #endregion

    public TopGoodsBar m_topGoodsBarPrefab;
    private TopGoodsBar m_topGoodsBar;

    public TabContainer tabContainer;
    public UIButton questionButton;
    public UIButton guildShopButton;

    /// <summary>
    /// Backing field for the lazily loaded privilege of the player's grade.
    /// </summary>
    GuildGradeTable.GuildGradeInfo _cachedMyGuildPrivilege;
    GuildGradeTable.GuildGradeInfo cachedMyGuildPrivilege
    {
        get
        {
            // Fetched from the manager on first use only, so the value stays the same for the life
            // of this dialog.
            if (_cachedMyGuildPrivilege == null)
            {
                _cachedMyGuildPrivilege = Assets.Script.Engine.Engine.Instance.GuildManager.GetMyPrivilege();
            }
            return _cachedMyGuildPrivilege;
        }
    }


}
