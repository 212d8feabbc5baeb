/*
 * Runs a four-tab dialog for achievements, titles, royal ranks and kingdom stones, building its
 * lists from MissionTable and KingdomStoneTable and sending requests to the game server for title
 * equips, rank-ups, skill changes and stone data. SetAllDatas is the central refresh: it runs on
 * Start, on each MissionManager.OnMissionsUpdated while the dialog is enabled, and after a title
 * equip is confirmed. It rebinds the title renderers, rebuilds the achievement rows, rebinds the
 * rank renderers, requests stone data and redraws the rank header. A rank-up goes through the
 * server, then a scene logic script plays a show and calls RoyalRankUpConfirmProcess, which reads
 * the confirm packet stored in between. Update keeps polling the engine's rank experience and
 * redraws the header when it changes.
 */
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using ServerLibrary.Packets.KingdomStone;
using System.Linq;
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script;
using Assets.Script.SocialPlatform;
using System;
using UnityEngine;

public class MissionDiaryDialog : DialogComponent
{
    /// <summary>
    /// Horizontal spacing of rank renderers: renderer i sits at x = 400 * i, so index 3 is at 1200.
    /// SortRoyalRankInfo scrolls by cellWidth, which must stay equal to this for the offsets to
    /// line up with the renderers.
    /// </summary>
    private const float m_royalRankingRendererWidth = 400f;
    /// <summary>
    /// Achievement rows, disposed and recreated on every SetData(MissionDiaryInfo[]) call.
    /// </summary>
    private List<MissionListRenderer> m_questRendererArray = new List<MissionListRenderer>();
    /// <summary>
    /// Title rows, created once on the first SetData(TitleInfo[]) call and only rebound afterwards.
    /// </summary>
    private List<TitleRenderer> m_designationRendererArray = new List<TitleRenderer>();
    /// <summary>
    /// Rank renderers; this list only grows, since SetData(RoyalRankInfo[]) adds just the missing
    /// ones.
    /// </summary>
    private List<RoyalRankRenderer> m_royalRankRendererArray = new List<RoyalRankRenderer>();
    private List<KingdomStoneRenderer> m_kingdomStoneRendererArray = new List<KingdomStoneRenderer>();
    private const float cellWidth = 400f;
    /// <summary>
    /// One less than the index of the centered rank renderer, because SortRoyalRankInfo centers
    /// renderer index + 1.
    /// </summary>
    private int m_selectedIndex = -1;

    public TabContainer tabContainer;

    public UIButton m_questionButton;
    /// <summary>
    /// New-marker per tab, indexed like the tabs; it needs at least as many entries as
    /// m_clearCounts and at least four.
    /// </summary>
    public GameObject[] m_newIconSprites;

    public TopGoodsBar m_topGoodsBarPrefeb;

    [Header("업적")]
    public MissionListRenderer MissionListRenderer;
    public UIPanel _scrollViewPanelAchievement;
    public UIGrid _scrollViewGridAchievement;
    public int m_AchievementIdenNumber;

    [Header("칭호")]
    public TitleRenderer TitleRenderer;
    public UIGrid _scrollViewGridTitle;
    public TitleInfoAndEquipWindow m_titleTopRenderer;
    public int m_titleIdenNumber;

    [Header("작위")]
    public RoyalRankRenderer m_royalRankRenderer;
    public GameObject _royalRankContainer;
    public UIProgressBar m_royalRankExpGraph;
    public UISprite m_nowRoyalRankIcon;
    public UISprite m_nextRoyalRankIcon;
    public UILabel m_royalRankExpLabel;
    public UILabel m_nowRankTitleLabel;
    public UILabel m_nextRankTitleLabel;
    public UILabel m_royalRankLevelUpButtonLabel;
    public UILabel m_royalRankInfoLabel;
    public UIButton m_royalRankLevelUpButton;
    public UITextureLoaderFromAssetBundle m_royalRankTextureLabel;
    public GameObject m_royalRankLevelUpButtonEffect;
    public UIButton m_leftButton;
    public UIButton m_rightButton;

    [Header("킹덤스톤")]
    public UIPanel _scrollViewPanelTitleKingdomStone;
    public UIGrid _scrollViewGridTitleKingdomStone;
    public KingdomStoneRenderer m_kingdomStoneRendererPrefeb;
    /// <summary>
    /// Table Index of the title shown in the top equip window; SetAllDatas keeps it, so the
    /// selection survives refreshes.
    /// </summary>
    int m_selectedTitleTableId;
    /// <summary>
    /// Cached lazily on the first stone sort.
    /// </summary>
    private UIScrollView m_kingdomStoneScrollView;

    /// <summary>
    /// Invoked by CreateShopDialog without a null check, so it must be assigned before the top
    /// bar's shop button is used.
    /// </summary>
    public System.Action<int> ShowShopDialog;
    public Action OnMissionUpdate;
    MissionDiaryInfo[] m_totalInfos;
    /// <summary>
    /// Per-tab counts from the mission manager; slot 3 is replaced with the number of new kingdom
    /// stones.
    /// </summary>
    private int[] m_clearCounts;
    private TopGoodsBar m_topGoodsBar;

    [SerializeField] private UIPanel royalRankScrollViewPanel;
    [SerializeField] private UICenterOnChild royalRankCenterOnChild;

    /// <summary>
    /// Last experience value drawn in the header; Update compares it with the engine's value to
    /// detect changes.
    /// </summary>
    private long m_royalRankExp = 0;

    /// <summary>
    /// Holds a successful rank-up reply until the show calls RoyalRankUpConfirmProcess, which reads
    /// it and then sets it to null.
    /// </summary>
    private RoyalRankUpConfirmPacket RoyalRancUpConfirmPacket;

    /// <summary>
    /// Tab texts are set in a fixed order (0 achievement, 1 title, 2 royal rank, 3 kingdom stone),
    /// and OnChangeTab, OnButtonClick and m_newIconSprites all rely on those indices.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if(m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb);
            // Scale is reset after reparenting so the bar keeps unit scale under this dialog.
            m_topGoodsBar.transform.parent = this.transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.Kingdom), OnExitButtonClick, CreateShopDialog);
        }

        tabContainer.SetTabbuttonText(new string[] { UIStringDatas.GetStringData(UIStringDatas.StringData.Achievement), UIStringDatas.GetStringData(UIStringDatas.StringData.Designation)
        ,UIStringDatas.GetStringData(UIStringDatas.StringData.RoyalRank), UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStone)});

        tabContainer.OnTabSelected += OnChangeTab;
        m_royalRankLevelUpButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Growth);
        m_royalRankTextureLabel.SetTextureName("AchievementIcon");
    }

    /// <summary>
    /// The selected title is resolved before SetAllDatas because SetAllDatas pushes it into the
    /// equip window. With no equipped title it falls back to the first table entry, which needs a
    /// non-empty title list. SetSelectedTitle runs last because it needs the title renderers to
    /// exist.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        royalRankCenterOnChild.onCenter = OnCenterRoyalRank;

        TitleInfo titleInfo = MissionTable.GetTitle(Engine.Instance.PlayerInfo.EquippedTitle);
        if (titleInfo != null)
        {
            m_selectedTitleTableId = titleInfo.Index;
        }
        else
        {
            m_selectedTitleTableId = MissionTable.GetTitleList()[0].Index;
        }

        SetAllDatas();
        SetSelectedTitle();
    }

    public void SetTabContainerIndex(int index)
    {
        tabContainer.selectedTabbuttonIndex = index;
    }

    /// <summary>
    /// Subscribes the full refresh to mission updates; OnDisable removes it, so a hidden dialog is
    /// not rebuilt.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        Engine.Instance.MissionManager.OnMissionsUpdated += SetAllDatas;

    }
    protected override void OnDisable()
    {
        Engine.Instance.MissionManager.OnMissionsUpdated -= SetAllDatas;
        base.OnDisable();
    }

    /// <summary>
    /// Engine.CullingMask is switched off once the dialog is fully shown; both fadeOutEffect and
    /// DisposeImplement switch it back on.
    /// </summary>
    protected override void FadeInFinished()
    {
        base.FadeInFinished();
        Engine.CullingMask(false);
    }

    public override void fadeOutEffect(float delayTime = 0)
    {
        Engine.CullingMask(true);
        base.fadeOutEffect(delayTime);
    }

    /// <summary>
    /// Only the title tab (index 1) needs its rows repositioned when it is shown.
    /// </summary>
    void OnChangeTab(int index)
    {
        if (index == 1)
        {
            OnRepositionTitleRenderers();
        }
    }

    /// <summary>
    /// Rank renderers are rebound through InvalidateRoyalRankRenderers, which already calls
    /// PlayerRoyalRankSet; it is called again at the end after the title selection is applied.
    /// </summary>
    void SetAllDatas()
    {
        TitleInfo[] data = MissionTable.GetTitleList();
        m_totalInfos = MissionTable.GetMissionDiaryInfos();//업적 데이터를 가자고온다
        
        SetData(data);
        SetData(ListChange(m_totalInfos, MissionDiaryCategory.Diary));
        InvalidateRoyalRankRenderers();
        // New stones are cleared only after the achievement SetData has counted them for the tab
        // marker, so the marker still shows on this refresh.
        Engine.Instance.KingdomStoneManager.ClearNewStone();
        SendGetKingdomStoneInfos();
        ClickTitleRenderer(m_selectedTitleTableId);
        PlayerRoyalRankSet();
    }

    /// <summary>
    /// Keeps entries of the given category whose QuestState is zero or more, in their original
    /// order; the result is empty when none match.
    /// </summary>
    MissionDiaryInfo[] ListChange(MissionDiaryInfo[] infos, MissionDiaryCategory category)
    {
        List<MissionDiaryInfo> sortedList = new List<MissionDiaryInfo>();
        for (int i = 0; i < infos.Length; i++)
        {
            //미션 타입이 일치하며 보여질수있는 미션만 리스트 만든다.
            if (infos[i].Category == category && infos[i].QuestState >= 0)
                sortedList.Add(infos[i]);
        }

        return sortedList.ToArray();
    }

    /// <summary>
    /// Old rows are destroyed first, then one row is made per entry. The identifier is the base
    /// plus the position, so with base 100 the rows get 100, 101 and so on. The tab markers are
    /// recomputed at the end.
    /// </summary>
    public void SetData(MissionDiaryInfo[] _arguments)
    {
        RefreshDiaryRenderers();

        for (int i = 0; i < _arguments.Length; i++)
        {
            MissionListRenderer temp = Instantiate(this.MissionListRenderer);
            temp.transform.parent = _scrollViewGridAchievement.transform;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            temp.setData(_arguments[i], OnRendererButtonClick);
            
            if (temp.m_Identifier != null) temp.m_Identifier.m_identifier = m_AchievementIdenNumber + i;

            m_questRendererArray.Add(temp);
        }

        m_clearCounts = Engine.Instance.MissionManager.GetClearCountForTab(MissionType.MISSION_TYPE_DIARY);
        // Overwrites slot 3, so GetClearCountForTab must return at least four counts.
        m_clearCounts[3] = Engine.Instance.KingdomStoneManager.GetNewStones().Length;
        for (int i = 0; i < m_clearCounts.Length; i++)
        {
            // A tab marker is shown exactly when its count is non-zero.
            m_newIconSprites[i].SetActive(m_clearCounts[i] != 0);
        }
        OnSortRenderer();
    }

    private void OnSortRenderer()
    {
        Renaming(0);
        ScrollViewpositionReset();
    }

    /// <summary>
    /// Names are padded to three digits, so alphabetical order matches list order for indices 0
    /// through 999.
    /// </summary>
    private void Renaming(int startIndex)
    {
        for (int i = startIndex; i < m_questRendererArray.Count; i++)
        {
            m_questRendererArray[i].name = GetRendererName(i);
        }
    }

    /// <summary>
    /// The panel is refreshed and the grid repositioned before the scroll view resets, so the list
    /// opens at the first row; this needs a UIScrollView on the panel.
    /// </summary>
    private void ScrollViewpositionReset()
    {
        _scrollViewPanelAchievement.Refresh();
        _scrollViewGridAchievement.Reposition();

        UIScrollView scrollView = _scrollViewPanelAchievement.transform.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
        scrollView.SetDragAmount(0, 0, false);
    }

    private static string GetRendererName(int i)
    {
        return string.Format("MissionListRenderer{0:000}", i);
    }

    /// <summary>
    /// After disposing the tracked rows, any children still under the grid are detached so
    /// Reposition only lays out the new rows.
    /// </summary>
    private void RefreshDiaryRenderers()
    {
        DestroyQuestRenderers();

        _scrollViewGridAchievement.transform.DetachChildren();
    }

    private void DestroyQuestRenderers()
    {
        for (int i = 0; i < m_questRendererArray.Count; i++)
        {
            MissionListRenderer temp = m_questRendererArray[i];
            temp.Dispose();
        }

        m_questRendererArray.Clear();
    }

    /// <summary>
    /// Turns on the UIToggle of the renderer whose title matches the selection. Renderers without a
    /// toggle are skipped and the search continues. Nothing happens with no renderers or no match.
    /// </summary>
    void SetSelectedTitle()
    {
        if (m_designationRendererArray.Count <= 0) return;
        for (int i = 0; i < m_designationRendererArray.Count; i++)
        {
            if (m_designationRendererArray[i].m_selectedTitleInfo.Index == m_selectedTitleTableId)
            {
                UIToggle toggle = m_designationRendererArray[i].GetComponent<UIToggle>();
                if (toggle == null) continue;
                toggle.value = true;
                break;
            }
        }
    }

    void OnRepositionTitleRenderers()
    {
        for (int i = 0; i < m_designationRendererArray.Count; i++)
        {
            TitleRenderer renderer = m_designationRendererArray[i];
            renderer.RepositionTitles();
        }
    }

    /// <summary>
    /// Rows are created only when none exist. Each later call rebinds them in place, indexing
    /// arguments by renderer position, so arguments must have at least as many entries as the first
    /// call created.
    /// </summary>
    public void SetData(TitleInfo[] arguments)
    {
        if (m_designationRendererArray.Count == 0)
        {
            for (int i = 0; i < arguments.Length; i++)
            {
                TitleRenderer temp = Instantiate(this.TitleRenderer);
                temp.transform.parent = _scrollViewGridTitle.transform;

                if (temp.m_Identifier != null) temp.m_Identifier.m_identifier = m_titleIdenNumber + i;
                temp.name = string.Format("TitleListRenderer{0:000}", i);
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = Vector3.zero;

                m_designationRendererArray.Add(temp);
            }
        }
        for (int i = 0; i < m_designationRendererArray.Count; i++)
        {
            m_designationRendererArray[i].SetData(arguments[i], ClickTitleRenderer);
        }
    }

    /// <summary>
    /// The top window's button action depends on TitleState: 1 claims the reward, 2 toggles equip,
    /// and any other state passes a null callback.
    /// </summary>
    private void SetEquipSlotData(TitleInfo info)
    {
        if (info == null)
        {
            Debug.LogWarning("info is null.");
            return;
        }

        Action<int> onClickCallback = null;
        if (info.TitleState == 1)
        {
            onClickCallback = OnClickRequestTitleRewards;
        }
        else if (info.TitleState == 2)
        {
            onClickCallback = OnClickTitleEquipToggle;
        }

        m_titleTopRenderer.SetDate(info, onClickCallback);
    }

    /// <summary>
    /// Ids of zero or less count as unset and yield null, which SetEquipSlotData logs and skips.
    /// </summary>
    private TitleInfo GetSelectedTitleInfo()
    {
        if(m_selectedTitleTableId <= 0)
        {
            Debug.LogWarning("Invalid m_selectedTitleTableId");
            return null;
        }

        return MissionTable.GetTitle(m_selectedTitleTableId);
    }

    private void ClickTitleRenderer(int titleTableId)
    {
        m_selectedTitleTableId = titleTableId;
        SetEquipSlotData(GetSelectedTitleInfo());
    }

    /// <summary>
    /// The title's reward is claimed through its DiaryTableID on the same path the achievement rows
    /// use.
    /// </summary>
    private void OnClickRequestTitleRewards(int titleTableId)
    {
        m_selectedTitleTableId = titleTableId;
        TitleInfo titleinfo = MissionTable.GetTitle(m_selectedTitleTableId);
        
        if (titleinfo != null)
		{
			OnRendererButtonClick(titleinfo.DiaryTableID);
		}
    }

    /// <summary>
    /// Sends the title's Index, or -1 when the id is not in the table; the reply goes to
    /// OnRecieveTitleEquip.
    /// </summary>
    private void OnClickTitleEquipToggle(int titleTableId)
    {
        var packet = new TitleEquipRequestPacket();
        var titleinfo = MissionTable.GetTitle(titleTableId);
        if (titleinfo != null)
        {
            packet.TitleTableID = titleinfo.Index;
        }
        else
        {
            packet.TitleTableID = -1;
        }

        PacketBoomerangForGameServer<TitleEquipRequestPacket, TitleEquipConfirmPacket> actor =
            new PacketBoomerangForGameServer<TitleEquipRequestPacket, TitleEquipConfirmPacket>(packet);

        StartCoroutine(actor.Go(this, OnRecieveTitleEquip, true));
    }

    /// <summary>
    /// The new title is stored, applied to the option manager and the player object, and then the
    /// whole dialog is refreshed so every row reflects the equip state.
    /// </summary>
    private void OnRecieveTitleEquip(TitleEquipConfirmPacket packet)
    {
        Engine.Instance.PlayerInfo.EquippedTitle = packet.CurrentTitleTableID;
        Engine.Instance.Player.TitleOptionManager.Refresh(packet.CurrentTitleTableID);
        Engine.Instance.Player.SetEquippedTitle(packet.CurrentTitleTableID);
        SetEquipSlotData(GetSelectedTitleInfo());
        SetAllDatas();
    }

    private void InvalidateRoyalRankRenderers()
    {
        SetData(MissionTable.GetRankInfo());
    }

    /// <summary>
    /// Only renderers beyond the current count are created, so repeated calls add none. All
    /// renderers are then rebound, with each one's previous requirement taken from the prior entry:
    /// i = 0 gets 0, and i = 2 gets arguments[1].NextLevelExp. The loop covers every renderer, so
    /// arguments must not be shorter than in earlier calls.
    /// </summary>
    public void SetData(RoyalRankInfo[] arguments)
    {
        int currentRoyalRank = Engine.Instance.PlayerInfo.RoyalRank;
        for (int i = m_royalRankRendererArray.Count; i < arguments.Length; i++)
        {

            RoyalRankRenderer temp = Instantiate(m_royalRankRenderer);
            temp.transform.parent = _royalRankContainer.transform;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = new Vector3(m_royalRankingRendererWidth * i, 0);
            // Hooked only at creation, so rebinding never adds a duplicate handler.
            temp.SkillButtonClick += SendRoyalRankUpSkillChange;

            m_royalRankRendererArray.Add(temp);
        }
        for (int i = 0; i < m_royalRankRendererArray.Count; i++)
        {
            int preRequiredExp = i > 0 ? arguments[i - 1].NextLevelExp : 0;
            m_royalRankRendererArray[i].SetData(arguments[i], currentRoyalRank, preRequiredExp);
        }

        PlayerRoyalRankSet();
    }

    /// <summary>
    /// Records the drawn experience for Update, snaps the list to the player's rank, then fills the
    /// header. The current rank must exist in the table, because its info is used without a null
    /// check.
    /// </summary>
    private void PlayerRoyalRankSet()
    {
        int royalRank = Engine.Instance.PlayerInfo.RoyalRank;
        m_royalRankExp = Engine.Instance.RoyalRankExp;
        m_selectedIndex = royalRank - 1;

        SortRoyalRankInfo(m_selectedIndex, true);

        int nowRoyalRank = Engine.Instance.PlayerInfo.RoyalRank;
        RoyalRankInfo nowRoyalRankInfo = MissionTable.GetRoyalRankInfo(nowRoyalRank);
        // The "##,###" format turns zero into an empty string, hence the explicit "0"; 1234567
        // becomes "1,234,567".
        string str = m_royalRankExp != 0 ? m_royalRankExp.ToString("##,###") : "0";
        string royalRankIconName = nowRoyalRankInfo.Name;
        RoyalRankInfo nextRoyalRankInfo = MissionTable.GetRoyalRankInfo(Engine.Instance.PlayerInfo.RoyalRank + 1);

        m_nowRoyalRankIcon.spriteName = nowRoyalRankInfo.IconURL;
        m_nowRankTitleLabel.text = royalRankIconName;

        // A missing next rank, or one with a NextLevelExp of zero, is treated as the top rank
        // (else branch).
        if (nextRoyalRankInfo != null && nextRoyalRankInfo.NextLevelExp != 0)
        {
            m_nextRoyalRankIcon.spriteName = nextRoyalRankInfo.IconURL;
            m_nextRankTitleLabel.text = nextRoyalRankInfo.Name;
            // A requirement of 5,000,000 or more shows the prepare notice and a full bar instead
            // of progress.
            if (nowRoyalRankInfo.NextLevelExp < 5000000)
            {
                m_royalRankExpLabel.text = str + " / " + nowRoyalRankInfo.NextLevelExp.ToString("##,###");
                // Fill ratio, for example 15000 / 30000 = 0.5.
                m_royalRankExpGraph.value = (float)Engine.Instance.RoyalRankExp / (float)nowRoyalRankInfo.NextLevelExp;
            }
            else
            {
                m_royalRankExpLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PrepareNotice);
                m_royalRankExpGraph.value = 1;
            }
            m_royalRankInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RoyalRankInfoStr);
            // Enabled when the requirement is below 5,000,000 and the experience has reached it;
            // with a requirement of 30000, an experience of 30000 enables the button.
            m_royalRankLevelUpButton.isEnabled = (nowRoyalRankInfo.NextLevelExp < 5000000 && !(nowRoyalRankInfo.NextLevelExp > Engine.Instance.RoyalRankExp));
            m_royalRankLevelUpButtonEffect.SetActive(m_royalRankLevelUpButton.isEnabled);
            m_newIconSprites[2].SetActive(m_royalRankLevelUpButton.isEnabled);
        }
        else
        {
            m_nextRankTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MaxText);
            m_nextRoyalRankIcon.spriteName = nowRoyalRankInfo.IconURL;
            m_royalRankExpLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MaxText);
            m_royalRankInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BestRoyalRank);
            m_royalRankExpGraph.value = 1;
            m_royalRankLevelUpButton.gameObject.SetActive(false);
            m_royalRankLevelUpButtonEffect.SetActive(false);
        }
    }

    /// <summary>
    /// The centered renderer index minus one becomes the selection. Centering renderer 0 or the
    /// last renderer re-centers one step inward, so with 10 renderers the ones centered stay
    /// between 1 and 8. The arrows are then enabled only while a further step stays inside that
    /// range.
    /// </summary>
    private void OnCenterRoyalRank(GameObject centerObj)
    {
        m_selectedIndex = m_royalRankRendererArray.FindIndex(renderer => renderer.gameObject == centerObj) - 1;
        if (m_selectedIndex == -1)
        {
            m_selectedIndex = 0;
            SortRoyalRankInfo(m_selectedIndex);
        }
        else if (m_selectedIndex == m_royalRankRendererArray.Count - 2)
        {
            m_selectedIndex = m_royalRankRendererArray.Count - 3;
            SortRoyalRankInfo(m_selectedIndex);
        }

        m_leftButton.isEnabled = m_selectedIndex > 0;
        m_rightButton.isEnabled = m_selectedIndex < m_royalRankRendererArray.Count - 3;
    }

    /// <summary>
    /// Polls every frame and redraws only when the engine's experience differs from the last drawn
    /// value; the redraw also snaps the list back to the player's rank.
    /// </summary>
    private void Update()
    {
        if (m_royalRankExp == Engine.Instance.RoyalRankExp)
            return;

        PlayerRoyalRankSet();
    }

    /// <summary>
    /// The target renderer is index + 1, capped at count - 2. On a first call the panel jumps
    /// without animation: with index 3 and 10 renderers the target is 4, the value is 1200, and the
    /// panel moves to x = -1200 while its clip offset moves to +1200. Later calls animate through
    /// UICenterOnChild.
    /// </summary>
    void SortRoyalRankInfo(int index, bool first = false)
    {
        int corrIndex = Math.Min(index + 1, m_royalRankRendererArray.Count - 2);
        if (first)
        {
            float value = cellWidth * (corrIndex - 1);

            Vector3 pos = royalRankScrollViewPanel.transform.localPosition;
            royalRankScrollViewPanel.transform.localPosition = new Vector3(-value, pos.y, pos.z);
            royalRankScrollViewPanel.clipOffset = Vector2.right * value;
        }
        else
        {
            royalRankCenterOnChild.CenterOn(m_royalRankRendererArray[corrIndex].transform);
        }
    }

    /// <summary>
    /// Arrow targets step the selection by one; any other target only re-centers. The bounds come
    /// from the arrows' enabled states set in OnCenterRoyalRank.
    /// </summary>
    public void MoveRoyalRankList(GameObject target)
    {
        if (target == m_leftButton.gameObject)
        {
            m_selectedIndex--;
        }
        else if (target == m_rightButton.gameObject)
        {
            m_selectedIndex++;
        }
        SortRoyalRankInfo(m_selectedIndex);
    }

    /// <summary>
    /// The request carries no fields; a successful reply is stored and starts the rank-up show.
    /// </summary>
    public void OnRankUpButtonClick()
    {
        RoyalRankUpRequestPacket packet = new RoyalRankUpRequestPacket();
        PacketBoomerangForGameServer<RoyalRankUpRequestPacket, RoyalRankUpConfirmPacket> actor =
            new PacketBoomerangForGameServer<RoyalRankUpRequestPacket, RoyalRankUpConfirmPacket>(packet);

        StartCoroutine(actor.Go(this, RoyalRankUpConfirmRecieved));
    }

    /// <summary>
    /// Nothing is sent when the choice equals the current skill. The index is sent as an sbyte, so
    /// it must fit in -128..127.
    /// </summary>
    void SendRoyalRankUpSkillChange(int state)
    {
        if (state == Engine.Instance.RoyalRankSkillIndex) return; 

        RoyalRankSkillChangeRequestPacket packet = new RoyalRankSkillChangeRequestPacket();
        packet.RoyalRankSkillIndex = (sbyte)state;
        PacketBoomerangForGameServer<RoyalRankSkillChangeRequestPacket, RoyalRankSkillChangeConfirmPacket> actor =
            new PacketBoomerangForGameServer<RoyalRankSkillChangeRequestPacket, RoyalRankSkillChangeConfirmPacket>(packet);


        StartCoroutine(actor.Go(this, RecieveRoyalRankSkillChange));

    }

    /// <summary>
    /// Renderers are rebound even on failure, so they show whatever skill index the engine still
    /// holds.
    /// </summary>
    private void RecieveRoyalRankSkillChange(RoyalRankSkillChangeConfirmPacket packet)
    {
        if (packet.Result == RoyalRankSkillChangeConfirmPacket.ResultType.Success)
        {
            Engine.Instance.RoyalRankSkillIndex = packet.RoyalRankSkillIndex;
            Engine.Instance.Player.SetRoyalRankIcon(packet.RoyalRankSkillIndex);
        }
        InvalidateRoyalRankRenderers();
    }

    /// <summary>
    /// The rank, options and experience from the stored reply are applied before the header redraw.
    /// That order also updates m_royalRankExp, so Update does not redraw a second time. Next come
    /// the success dialog, whose close leads to the skill choice, and the platform notice; the
    /// stored reply is then cleared.
    /// </summary>
    void RoyalRankUpConfirmProcess()
    {
        Engine.Instance.PlayerInfo.RoyalRank = RoyalRancUpConfirmPacket.RoyalRank;
        Engine.Instance.Player.RoyalRankOptionManager.Refresh(RoyalRancUpConfirmPacket.RoyalRank);
        Engine.Instance.RoyalRankExp = RoyalRancUpConfirmPacket.RoyalRankExp;
        PlayerRoyalRankSet();

        RoyalRankInfo royalRankInfo = MissionTable.GetRoyalRankInfo(RoyalRancUpConfirmPacket.RoyalRank);
        Engine.Instance.UIContainer.CreateGrownSuccessDialog(royalRankInfo, RoyalRankSkillChangeDialog);
        SocialPlatform.Instance.OnRankAchieved(RoyalRancUpConfirmPacket.RoyalRank);
        RoyalRancUpConfirmPacket = null;
        Engine.Instance.ActivateSupportGiveBirth();
    }

    /// <summary>
    /// Non-success replies change nothing and show nothing.
    /// </summary>
    void RoyalRankUpConfirmRecieved(RoyalRankUpConfirmPacket packet)
    {
        if (packet.Result == RoyalRankUpConfirmPacket.ResultType.Success)
        {
            RoyalRancUpConfirmPacket = packet;
            PlayRoyalRankUpShow();
        }
    }

    /// <summary>
    /// The context menu entry lets the show run from the editor inspector. Each scene logic script
    /// found receives RoyalRankUpConfirmProcess as its completion callback; with neither in the
    /// scene, the stored reply is never applied.
    /// </summary>
    [ContextMenu("작위 연출")]
    void PlayRoyalRankUpShow()
    {
        VillageLogicScript villageLogicScript = FindObjectOfType<VillageLogicScript>();
        if(villageLogicScript != null)
        {
            villageLogicScript.OnRoyalRankUpSuccess(RoyalRankUpConfirmProcess);
        }        
        CampFireLogicScript campFireLogicScript = FindObjectOfType<CampFireLogicScript>();
        if (campFireLogicScript != null)
        {
            campFireLogicScript.OnRoyalRankUpSuccess(RoyalRankUpConfirmProcess);
        }
    }

    /// <summary>
    /// Opens skill selection for the player's current rank, with the choice sent through
    /// SendRoyalRankUpSkillChange, then clears the manager's royal rank state and calls
    /// MissionsUpdated.
    /// </summary>
    void RoyalRankSkillChangeDialog()
    {
        RoyalRankInfo royalRankInfo = MissionTable.GetRoyalRankInfo(Engine.Instance.PlayerInfo.RoyalRank);
        Engine.Instance.UIContainer.RoyalRankSkillSelectDialog(royalRankInfo, SendRoyalRankUpSkillChange);
        Engine.Instance.MissionManager.ClearRoyalRankState();
        Engine.Instance.MissionManager.MissionsUpdated();
    }

    /// <summary>
    /// Requested on every full refresh; the stone list is rebuilt only when the reply arrives.
    /// </summary>
    void SendGetKingdomStoneInfos()
    {
        KingdomStoneInfoRequestPacket packet = new KingdomStoneInfoRequestPacket();

        PacketBoomerangForGameServer<KingdomStoneInfoRequestPacket, KingdomStoneInfoConfirmPacket> actor =
            new PacketBoomerangForGameServer<KingdomStoneInfoRequestPacket, KingdomStoneInfoConfirmPacket>(packet);
        StartCoroutine(actor.Go(this, RecieveKingdomStoneInfos));
    }

    /// <summary>
    /// Failed replies leave the stone manager and the rows untouched.
    /// </summary>
    private void RecieveKingdomStoneInfos(KingdomStoneInfoConfirmPacket packet)
    {
        if (packet.IsSuccess)
        {
            Engine.Instance.KingdomStoneManager.UpdateStoneInfos(packet.KingdomStoneInfos);
            SetKingdomstoneData();
        }
    }

    /// <summary>
    /// Rebuilds one row per stone table entry. It is also handed to the stone dialog as its refresh
    /// callback, so changes made there redraw this list.
    /// </summary>
    public void SetKingdomstoneData()
    {
        RefreshKingdomStoneRenderers();

        KingdomStoneTableInfo[] data = KingdomStoneTable.GetAllData();

        for (int i = 0; i < data.Length; i++)
        {
            KingdomStoneRenderer temp = Instantiate(m_kingdomStoneRendererPrefeb);
            temp.transform.parent = _scrollViewGridTitleKingdomStone.transform;
            temp.name = string.Format("KingdomStoneRenderer{0:000}", i);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            temp.SetData(data[i], CreateKingdomStoneDialog);

            m_kingdomStoneRendererArray.Add(temp);
        }

        KingdomStoneRendererSorting();
    }

    /// <summary>
    /// Stones above the player's level ignore the click and open no dialog.
    /// </summary>
    void CreateKingdomStoneDialog(KingdomStoneTableInfo tableInfo)
    {
        if(tableInfo.RequireLevel > Engine.Instance.PlayerInfo.Level.RawValue)
        {
            return;
        }
        Engine.Instance.UIContainer.CreateKingdomStoneDialog(tableInfo, SetKingdomstoneData, OnMissionUpdate);
    }

    /// <summary>
    /// The grid is repositioned immediately and also flagged for another reposition, then the list
    /// is scrolled back to the start.
    /// </summary>
    private void KingdomStoneRendererSorting()
    {
        if (m_kingdomStoneScrollView == null)
            m_kingdomStoneScrollView = _scrollViewPanelTitleKingdomStone.GetComponent<UIScrollView>();

        _scrollViewGridTitleKingdomStone.Reposition();
        _scrollViewGridTitleKingdomStone.repositionNow = true;
        m_kingdomStoneScrollView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Tracked rows are disposed first, then any children left under the grid are detached before
    /// the rebuild.
    /// </summary>
    private void RefreshKingdomStoneRenderers()
    {
        DestroyKingdomStoneRenderers();

        _scrollViewGridTitleKingdomStone.transform.DetachChildren();
    }

    private void DestroyKingdomStoneRenderers()
    {
        for (int i = 0; i < m_kingdomStoneRendererArray.Count; i++)
        {
            KingdomStoneRenderer temp = m_kingdomStoneRendererArray[i];
            temp.Dispose();
        }

        m_kingdomStoneRendererArray.Clear();
    }

    /// <summary>
    /// Claims a diary-type mission reward by table id through MissionRewardAction; achievement rows
    /// and title reward buttons both end here.
    /// </summary>
    void OnRendererButtonClick(int index)
    {
        MissionRewardAction action = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();

        action.OnRequestToServer(MissionType.MISSION_TYPE_DIARY, index);
    }

    public void CreateShopDialog(int value)
    {
        ShowShopDialog(value);
    }

    public void OnExitButtonClick()
    {
        fadeOutEffect();
    }

    /// <summary>
    /// Restores the culling mask here as well, so disposing without a fade-out still switches it
    /// back on.
    /// </summary>
    protected override void DisposeImplement()
    {
        Engine.CullingMask(true);
        base.DisposeImplement();
    }

    /// <summary>
    /// The help sub-type follows the selected tab: 0, 1 and 2 map to their own entries, and any
    /// other index, including the stone tab, uses Help_Kingdom_4.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        if(target == m_questionButton.gameObject)
        {
            SubHelpType subType;
            if(tabContainer.selectedTabbuttonIndex == 0)
            {
                subType = SubHelpType.Help_Kingdom_1;
            }
            else if (tabContainer.selectedTabbuttonIndex == 1)
            {
                subType = SubHelpType.Help_Kingdom_2;
            }
            else if (tabContainer.selectedTabbuttonIndex == 2)
            {
                subType = SubHelpType.Help_Kingdom_3;
            }
            else
            {
                subType = SubHelpType.Help_Kingdom_4;
            }
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Kingdom, subType, null);
        }        
    }
}
