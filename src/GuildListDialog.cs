/*
 * Runs a guild-browsing dialog with two tabs: recommended guilds and guilds the player has asked
 * to join. Awake builds the top bar, labels the tabs, hooks tab and list-row events, and enables
 * guild creation only once a map read from the guild formula table is cleared. Selecting a tab
 * sends a GuildManager request, and its reply callback refills the wrap list from GuildManager's
 * lists (randomGuildInfos, myJoiningGuilds); a name search instead fills the recommended list from
 * the reply packet. Most actions first run CheckHasJoinedGuild, which shows an alert that closes
 * this dialog when the player already belongs to a guild.
 */
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using System;
using System.Linq;
using UnityEngine;

public class GuildListDialog : DialogComponent
{
    //SECTION 필드

    // 탭 인덱스의 정의
    private const int RECOMMAND_GUILDS_TAB_INDEX = 0;
    private const int JOINING_GUILDS_TAB_INDEX = 1;

    // 꼭대기 상단 바
    public TopGoodsBar m_topGoodsBarPrefab;
    /// <summary>
    /// Created from the prefab in Awake; the null check keeps a repeated Awake from making a second
    /// bar.
    /// </summary>
    private TopGoodsBar m_topGoodsBar;

    /// <summary>
    /// Called by OnCleateShopDialog without a null check, so the creator of this dialog must assign
    /// it before the top bar raises its shop callback.
    /// </summary>
    public Action<int> ShowShopDialog;

    public UIButton createGuildButton;

    // 탭 컨테이너
    public TabContainer tabContainer;

    public UIButton questionButton;

    //SECTION 탭-추천 길드

    [Header("탭-추천 길드")]
    public UIButton recommendRefreshButton;
    public UIButton recommendSearchButton;
    public UIButton refreshButton;
    /// <summary>
    /// Filled through SetDatas with GuildRandomInfo items; each visible row is set up by
    /// OnInitializeRecommendGuildRenderer.
    /// </summary>
    public UIWrapContentEx recommendGuildList;

    //SECTION 탭-신청 중 길드

    [Header("탭-신청 중 길드")]
    public UIWrapContentEx joiningGuildList;
    public UILabelHelper joiningGuildCountLabel;

    //SECTION 기본

    // 초기화
    protected override void Awake()
    {
        // 상단 바
        if (m_topGoodsBar == null)
        {
            // The bar is parented under this dialog and given unit scale so it moves and closes
            // with it.
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefab);
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            // The top bar's exit action fades out this dialog.
            Action action = () => OnExitButtonClick();

            // The third argument passes the top bar's shop index on to ShowShopDialog.
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle), action, delegate(int index)
            {
                OnCleateShopDialog(index);
            }, null, TopGoodsBarType.NormalType);
        }


        // 탭 버튼
        tabContainer.SetTabbuttonText(new string[]
            {
                UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTabnameRecommendGuild),
                UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTabnameJoiningGuild),
            },
            visibleImage: false,
            changeBackgroundImage: true);
        // OnTabSelected sends the data requests, and each list's row handler fills reused rows as
        // they scroll into view.
        tabContainer.OnTabSelected += OnTabSelected;
        recommendGuildList.onInitializeItem += OnInitializeRecommendGuildRenderer;

        joiningGuildList.onInitializeItem += OnInitializeJoiningGuildRenderer;

        // 처음에는 추천 길드가 선택되기 때문에 인덱스를 0으로 설정해준다.
        tabContainer.selectedTabbuttonIndex = 0;

        // 일부 맵이 넘어가야먼 길드 창설이 열린다.
        createGuildButton.isEnabled = Engine.Instance.IsClearedMap(new MapID(GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.GuildStartStage).Value));
    }
    /// <summary>
    /// 이미 길드에 가입되었는지 체크하며 되었다면 함수에서 안내문을 표시합니다.
    /// </summary>
    /// <returns>이미 길드에 가입되었는지의 여부</returns>
    private bool CheckHasJoinedGuild()
    {
        // When already in a guild, both dialog callbacks call fadeOutEffect, so closing the alert
        // either way also closes this list; returning true tells callers to stop.
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.GuildHasJoinedAlert), () => { fadeOutEffect(); }, () => { fadeOutEffect(); }, 0, true);
            return true;
        }
        return false;
    }
    void OnCleateShopDialog(int index)
    {
        ShowShopDialog(index);
    }

    //SECTION 공용

    public void OnExitButtonClick()
    {
        fadeOutEffect();
    }

    /// <summary>
    /// Matches the clicked object against each button's GameObject; a target that matches none of
    /// the four does nothing.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        //  추천 길드 새로 고침
        if (target == recommendRefreshButton.gameObject)
        {
            // Checks the cooldown and guild membership before sending a refresh.
            if (CheckCanRequestRecommendGuilds())
                RequestRecommendGuilds();
        }
        // 추천 길드 찾기
        else if (target == recommendSearchButton.gameObject)
        {

            if (!CheckHasJoinedGuild())
                OpenSearchGuildNameDialog();
        }
        // 길드 창설
        else if (target == createGuildButton.gameObject)
        {
            if (!CheckHasJoinedGuild())
                Engine.Instance.UIContainer.CreateGuildCreateGuildDialog();
        }
        // ?
        else if (target == questionButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Guild, SubHelpType.Help_Guild_1);
        }
    }
    void OnTabSelected(int i)
    {
        // When already in a guild nothing is requested, and the search and refresh buttons keep
        // their earlier visibility.
        if (CheckHasJoinedGuild()) return;

        if (i == 0)
            RequestRecommendGuilds();
        // 가입 중인 길드 새로 고침
        else if (i == 1)
            RefreshJoiningGuilds();

        // Search and refresh are shown only on tab 0.
        recommendSearchButton.gameObject.SetActive(i == 0);
        refreshButton.gameObject.SetActive(i == 0);
    }

    //SECTION 탭-추천 길드

    /// <summary>
    /// 지금 추천 길드 재요청이 가능한지 체크하며 되었다면 함수에서 안내문을 표시합니다.
    /// </summary>
    /// <returns>지금 추천 길드 재요청이 가능한지 여부</returns>
    bool CheckCanRequestRecommendGuilds()
    {
        // The cooldown end is held by GuildManager and compared with local time: with a release
        // time of 12:00:30 and now 12:00:10, a notice shows and false is returned. The membership
        // check runs only after the cooldown passes.
        if (DateTime.Now < Engine.Instance.GuildManager.requestRecommendGuildReleaseTime)
        {
            Engine.Instance.UIContainer.CreateNotice(true, UIStringDatas.GetString(UIStringDatas.StringData.GuildWaitForRequestRecommendGuildMessage));
            return false;
        }

        return !CheckHasJoinedGuild();
    }

    // 추천 길드 데이터를 요청합니다.
    void RequestRecommendGuilds()
    {
        // During the cooldown no packet is sent; the list is redrawn from the stored
        // randomGuildInfos, so switching tabs still shows the last results.
        if (DateTime.Now < Engine.Instance.GuildManager.requestRecommendGuildReleaseTime)
        {
            InvalidateRecommendGuilds();
            return;
        }
        // The reply's packet is not read; on success the list is redrawn from
        // GuildManager.randomGuildInfos.
        Engine.Instance.GuildManager.SendGuildRandomRequestPacket(OnReceivedRecommendGuilds);
    }
    void OnReceivedRecommendGuilds(bool succeeded, GuildRandomRequestPacket sent, GuildRandomConfirmPacket received)
    {
        // On failure the list keeps what it showed.
        if (!succeeded)
            return;

        InvalidateRecommendGuilds();
    }
    void OpenSearchGuildNameDialog()
    {
        NormalInputDialog normalInputDialog = Engine.Instance.UIContainer.CreateNormalInputDialog(
            UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogGuildSearchBtn),
            UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSearchMainStr),
            string.Empty, string.Empty, 9,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Search));
        // The submitted text reaches OnTrySearchGuildName.
        normalInputDialog.OnSubmit = OnTrySearchGuildName;
    }
    void OnTrySearchGuildName(DialogComponent dialogComponent, string input)
    {
        // Empty input is ignored without a notice, and membership is checked again at submit time.
        if (string.IsNullOrEmpty(input) || CheckHasJoinedGuild())
            return;
        Engine.Instance.GuildManager.SendGuildSearchRequestPacket(input, OnSearchGuildName);
    }
    void OnSearchGuildName(bool succeeded, GuildSearchRequestPacket sent, GuildSearchConfirmPacket received)
    {
        if (!succeeded)
            return;

        // Entries with GuildID.Invalid are dropped: a reply of three entries with one Invalid
        // shows two rows. These results replace the recommended list but are not stored in
        // GuildManager.
        var recommandGuildInfos = received.GuildRandomInfos.Where(
            (guildInfo) => ServerLibrary.Packets.GuildID.Invalid != guildInfo.GuildID).ToList();
        recommendGuildList.SetDatas(recommandGuildInfos);
    }
    void InvalidateRecommendGuilds()
    {
        recommendGuildList.SetDatas(Engine.Instance.GuildManager.randomGuildInfos);
    }
    void OnInitializeRecommendGuildRenderer(GameObject go, int wrapIndex, int realIndex, object data)
    {

        // The wrap list reuses row objects, so the callbacks are assigned with = on every
        // initialization, replacing rather than stacking handlers.
        var renderer = go.GetComponent<GuildItemRenderer>() as GuildItemRenderer;
        renderer.SetData((GuildRandomInfo)data);
        renderer.ClickGuildInfoButton = OnClickGuildInfoButton;
        renderer.ClickGuildJoinButton = OnClickGuildJoinButton;
    }

    void OnClickGuildInfoButton(GuildID guildId)
    {
        if (CheckHasJoinedGuild())
            return;

        Engine.Instance.UIContainer.CreateGuildInfoDialog(guildId, 0, false, null);
    }
    void OnClickGuildJoinButton(GuildID guildId, GuildProveMethod method, string guildName)
    {
        if (CheckHasJoinedGuild())
            return;

        // GuildManager runs its checks before sending; the reply goes to OnJoinedGuild.
        Engine.Instance.GuildManager.CheckBeforeSendGuildJoinRequestPacket(guildId, method, guildName, OnJoinedGuild);
    }

    void OnJoinedGuild(bool succeeded, GuildJoinRequestPacket sent, GuildJoinConfirmPacket received)
    {
        if (!succeeded)
        {
            return;
        }

        // With automatic approval the player joins at once: the join event is logged, and the
        // alert appears only if GuildManager already reports membership; otherwise nothing is
        // shown and the dialog stays open.
        if (received.GuildProveMethod == GuildProveMethod.Auto)
        {
            SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.join_guild);
            if (Engine.Instance.GuildManager.HasJoinedGuild())
            {
                Engine.Instance.UIContainer.CreateDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSucceededJoiningGuildAlert, received.GuildInfo.GuildName),
                    OnCloseJoinedGuildAlert, OnCloseJoinedGuildAlert, 0, true);
            }
        }
        else if (received.GuildProveMethod == GuildProveMethod.Manual)
        {
            // With manual approval only a submitted notice shows; the dialog stays open and no
            // scene change happens.
            Engine.Instance.UIContainer.CreateDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSubmittedJoiningGuildAlert), null, null, 0, true);
        }
    }

    void OnCloseJoinedGuildAlert()
    {
        // The dialog fades out before the channel switch and village scene load.
        fadeOutEffect();

        //마을로 강제 이동!
        Engine.Instance.ServerConnector.UpdateVillageChannel(() =>
        {
            // The map asks for the guild once the village is there: a request of the scene left would go with it.
            Engine.Instance.OnLoadLevelSuccessd = () =>
            {
                // Clearing the handler first makes it run once, so later level loads do not reopen
                // the guild map dialog.
                Engine.Instance.OnLoadLevelSuccessd = null;
                Engine.Instance.UIContainer.CreateGuildMapDialog();
            };
            Engine.Instance.LoadPeaceLevel("SceneVillage_R", true);
        });
    }

    //SECTION 탭-신청 중 길드

    // 가입 신청 중인 길드 데이터를 요청합니다.
    void RefreshJoiningGuilds()
    {
        // The reply goes to OnReceivedJoiningGuidls.
        Engine.Instance.GuildManager.SendGuildJoinInfoRequestPacket(OnReceivedJoiningGuidls);
    }
    void OnReceivedJoiningGuidls(bool succeeded, GuildJoinInfoRequestPacket sent, GuildJoinInfoConfirmPacket received)
    {
        // On failure the list and count label are left unchanged.
        if (succeeded)
            InvalidateJoiningGuilds();
    }
    void InvalidateJoiningGuilds()
    {
        joiningGuildList.SetDatas(Engine.Instance.GuildManager.myJoiningGuilds);
        // The count label is activated here, so it appears only after a successful load or a
        // cancel reply.
        joiningGuildCountLabel.gameObject.SetActive(true);
        // Fills the label's format with current and maximum counts, for example "2" and "5".
        joiningGuildCountLabel.SetFormat(
            Engine.Instance.GuildManager.myJoiningGuilds.Count.ToString(), // 현재 가입 신청 중인 길드 수
            GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.MaxGuildJoinCount).Value.ToString() // 최대 가입 가능한 길드 수
            );
    }
    void OnInitializeJoiningGuildRenderer(GameObject go, int wrapIndex, int realIndex, object data)
    {
        GuildItemRenderer renderer = go.GetComponent<GuildItemRenderer>() as GuildItemRenderer;
        // Rows in this list get a cancel callback instead of a join callback.
        renderer.SetData((GuildJoinInfo)data);
        renderer.ClickGuildInfoButton = OnClickGuildInfoButton;
        renderer.ClickGuildJoinCancelButton = OnClickGuildJoinCancelButton;
    }

    void OnClickGuildJoinCancelButton(GuildID guildId)
    {
        if (CheckHasJoinedGuild())
            return;

        // Finds the guild name by ID for the question text; if no entry matches, the name stays
        // empty.
        var guildName = string.Empty;
        foreach (var guildInfo in Engine.Instance.GuildManager.myJoiningGuilds)
        {
            if (guildInfo.GuildID == guildId)
            {
                guildName = guildInfo.GuildName;
                break;
            }
        }

        Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildListDialogTitle),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.GuildAskCancelJoiningGuildAlert, guildName), () =>
            {
                // The cancel request is sent only when the player confirms the notice.
                Engine.Instance.GuildManager.SendGuildJoinCancelRequestPacket(guildId, OnCanceledJoiningGuild);
            }, -1f, string.Empty, true, false, false);
    }
    void OnCanceledJoiningGuild(bool succeeded, GuildJoinCancelRequestPacket sent, GuildJoinCancelConfirmPacket received)
    {
        // Redraws from myJoiningGuilds whether or not the cancel succeeded.
        InvalidateJoiningGuilds();
    }
}
