/*
 * Lists time-limited missions under three tabs. The mission list is loaded from the mission
 * manager on Start and again whenever the manager reports an update. The list is then filtered to
 * the selected tab and sorted, and the old rows under the scroll grid are destroyed before one new
 * row is built per mission. A receive click on a row sends a reward request for that mission ID
 * through MissionRewardAction. The culling mask is switched off when the fade-in ends and switched
 * back on at fade-out and at disposal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;

public class MissionTimeLimitDialog : DialogComponent
{
    public MissionListRenderer MissionListRenderer;
    public UIPanel _scrollViewPanel;
    public UIGrid _scrollViewGrid;

    public UIButton m_questionButton;
    public TabContainer tabContainer;

    public TopGoodsBar m_topGoodsBarPrefeb;
    public GameObject[] m_newIconSprites;

    private UIScrollView _scrollViewTarget;
    /// <summary>
    /// Holds the rows currently in the grid, in display order; each SetData clears and refills it.
    /// </summary>
    private List<MissionListRenderer> m_questRendererArray = new List<MissionListRenderer>();

    private MissionTimeLimitInfo[] m_totalInfos;
    private TopGoodsBar m_topGoodsBar;

    public System.Action<bool> ShowSystemDialog;
    public System.Action<int> ShowShopDialog;

    protected override void Awake()
    {
        base.Awake();

        if (m_topGoodsBar == null)
        {
            // Created once per dialog and parented under it; its exit and shop callbacks lead to
            // OnExitButtonClick and CreateShopDialog.
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb) as TopGoodsBar;
            m_topGoodsBar.transform.parent = this.transform;
            m_topGoodsBar.transform.localScale = Vector3.one;

            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.Mission), OnExitButtonClick, CreateShopDialog, null, TopGoodsBarType.NormalType);
        }
    }

    protected override void Start()
    {
        base.Start();

        // Loaded before the tab handler is attached and tab 0 is selected, so the first list build
        // has data to filter.
        m_totalInfos = Assets.Script.Engine.Engine.Instance.MissionManager.GetMissionTimeLimitInfos();

        tabContainer.SetTabbuttonText(new string[]
        {
            UIStringDatas.GetStringData(UIStringDatas.StringData.DailyMission),
            UIStringDatas.GetStringData(UIStringDatas.StringData.WeeklyMission),
            UIStringDatas.GetStringData(UIStringDatas.StringData.EventMission)
        });

        tabContainer.OnTabSelected += OnTabSelected;
        // The handler is attached before this assignment, so a selection event raised by the
        // setter reaches OnTabSelected.
        tabContainer.selectedTabbuttonIndex = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed on enable and removed on disable, so a re-enabled dialog holds a single
        // handler and a disabled one gets no updates.
        Engine.Instance.MissionManager.OnMissionsUpdated += OnMissionUpdated;
    }

    protected override void OnDisable()
    {
        Engine.Instance.MissionManager.OnMissionsUpdated -= OnMissionUpdated;

        base.OnDisable();
    }

    protected override void FadeInFinished()
    {
        base.FadeInFinished();

        // Paired with the CullingMask(true) calls in fadeOutEffect and DisposeImplement, which
        // restore the setting on either way out.
        Engine.CullingMask(false);
    }

    public override void fadeOutEffect(float delayTime = 0)
    {
        Engine.CullingMask(true);

        base.fadeOutEffect(delayTime);
    }

    private void OnMissionUpdated()
    {
        m_totalInfos = Assets.Script.Engine.Engine.Instance.MissionManager.GetMissionTimeLimitInfos();
        SetData(FillterCategory(m_totalInfos));
    }

    MissionTimeLimitInfo[] FillterCategory(MissionTimeLimitInfo[] data)
    {
        // Tab 0 is daily, tab 1 is weekly, and any other index is event.
        int selectIndex = tabContainer.selectedTabbuttonIndex;
        List<MissionTimeLimitInfo> temp = new List<MissionTimeLimitInfo>();
        MissionTimeLimitType type;
        if (selectIndex == 0) type = MissionTimeLimitType.Daily;
        else if (selectIndex == 1) type = MissionTimeLimitType.Weekly;
        else type = MissionTimeLimitType.Event;

        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].TimeLimitType == type) temp.Add(data[i]);
        }

        // The counts are read with the same index as m_newIconSprites, so this array needs at
        // least as many entries; a non-zero count shows that tab's new icon. This runs on every
        // filter, so the icons refresh on each tab change or update.
        int[] newIconCount = Engine.Instance.MissionManager.GetClearCountForTab(MissionType.MISSION_TYPE_TIME_LIMIT);
        for (int i = 0; i < m_newIconSprites.Length; i++)
        {
			m_newIconSprites [i].gameObject.SetActive(newIconCount[i] != 0);
        }


        // Sorted with MissionTimeLimitInfoCompare; that class sets the order.
        if (temp.Count > 1)
            temp.Sort(new MissionTimeLimitInfoCompare());

        return temp.ToArray();
    }

    private void OnTabSelected(int tabIndex)
    {
        SetData(FillterCategory(m_totalInfos));
    }

    public void SetData(MissionTimeLimitInfo[] _arguments)
    {
        // Old rows are removed before new ones are added, so the grid holds only this call's
        // missions.
        RefreshRenderers();

        for (int i = 0; i < _arguments.Length; i++)
        {
            MissionListRenderer go = Instantiate(this.MissionListRenderer) as MissionListRenderer;
            go.transform.parent = _scrollViewGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // Uses the two-argument overload, so each row gets the standard layout and no tooltip
            // callback.
            go.setData(_arguments[i], OnRendererButtonClick);


            m_questRendererArray.Add(go);
        }

        OnSortRenderer();
    }

    void OnSortRenderer()
    {
        // Renames the rows in list order once they are all added, then lays out the grid and
        // scroll view again from the top.
        Renaming(0);
        ScrollViewpositionReset();
    }

    static string GetRendererName(int i)
    {
        // Zero-padded to three digits: index 7 gives MissionListRenderer007.
        return string.Format("MissionListRenderer{0:000}", i);
    }

    private void RefreshRenderers()
    {
        DestroyRenderers();
        // Unity defers Destroy, so the children are detached at once to keep dying rows out of the
        // next grid layout. This detaches every child of the grid, not only the rows.
        _scrollViewGrid.transform.DetachChildren();
    }

    private void DestroyRenderers()
    {
        for (int i = 0; i < m_questRendererArray.Count; i++)
        {
            MissionListRenderer go = m_questRendererArray[i];
            go.Dispose();
        }

        m_questRendererArray.Clear();
    }

    void OnRendererButtonClick(int index)
    {
        MissionRewardAction action = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
        // index is the mission ID held by the row that was clicked.
        action.OnRequestToServer(MissionType.MISSION_TYPE_TIME_LIMIT, index);
    }

    private MissionListRenderer SerchEventBubbleTarget(int id)
    {
        for (int i = 0; i < m_questRendererArray.Count; i++)
        {
            // Returns the first row whose mission ID matches, or null when none does.
            if (m_questRendererArray[i].rendererIndex == id)
            {
                return m_questRendererArray[i];
            }
        }

        return null;
    }

    void Renaming(int startIndex)
    {
        for (int i = startIndex; i < m_questRendererArray.Count; i++)
        {
            m_questRendererArray[i].name = GetRendererName(i);
        }
    }

    void ScrollViewpositionReset()
    {
        // Refreshes the panel, repositions the grid and resets the scroll view, leaving the list
        // scrolled to its start.
        _scrollViewTarget = _scrollViewPanel.transform.GetComponent<UIScrollView>();
        _scrollViewPanel.Refresh();
        _scrollViewGrid.Reposition();
        _scrollViewTarget.ResetPosition();
        _scrollViewTarget.SetDragAmount(0f, 0f, false);
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == this.m_questionButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Mission, SubHelpType.None);
        }
    }

    public void CreateShopDialog(int value)
    {
        ShowShopDialog(value);
    }

    public void OnExitButtonClick()
    {
        fadeOutEffect();
    }

    protected override void DisposeImplement()
    {
        Engine.CullingMask(true);
        base.DisposeImplement();
    }


    /// <summary>
    /// Puts missions with QuestState 2 last. Among the others, higher QuestState comes first, then
    /// lower ID. For states [0, 2, 1, 3] with rising IDs, the order is 3, 1, 0, 2. Two state-2
    /// missions can differ only in ID, so they run by ascending ID.
    /// </summary>
    private class MissionTimeLimitInfoCompare : IComparer<MissionTimeLimitInfo>
    {
        #region IComparer<MissionTimeLimitInfo> Members

        public int Compare(MissionTimeLimitInfo x, MissionTimeLimitInfo y)
        {
            if (x.QuestState != 2 && y.QuestState != 2 && x.QuestState > y.QuestState)
                return -1;

            if (x.QuestState != 2 && y.QuestState != 2 && x.QuestState < y.QuestState)
                return 1;

            if (x.QuestState != 2 && y.QuestState != 2 && x.ID < y.ID)
                return -1;

            if (x.QuestState != 2 && y.QuestState != 2 && x.ID > y.ID)
                return 1;


            if (x.QuestState == 2 && y.QuestState == 2 && x.QuestState > y.QuestState)
                return -1;

            if (x.QuestState == 2 && y.QuestState == 2 && x.QuestState < y.QuestState)
                return 1;

            if (x.QuestState == 2 && y.QuestState == 2 && x.ID < y.ID)
                return -1;

            if (x.QuestState == 2 && y.QuestState == 2 && x.ID > y.ID)
                return 1;


            if (x.QuestState != 2 && y.QuestState == 2)
                return -1;

            if (x.QuestState == 2 && y.QuestState != 2)
                return 1;

            // Reached only when both missions are in the same group and share an ID.
            return 0;
        }

        #endregion
    }
}
