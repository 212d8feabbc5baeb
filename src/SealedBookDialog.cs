/*
 * Lists every sealed book mission, sorts books with a reward to collect to the top, and opens the
 * socket dialog for a chosen book. SetData builds the list, and each OnMissionsUpdated event
 * rebuilds it while the dialog is enabled. The books are sorted with CompareSealdBookState, and
 * each gets a pooled renderer and a display state from CheckCurrentState. The tab shows its new
 * icon when any book is in the repeat-complete state. The display state combines the mission
 * status with the player's socket data, read through IsUnsealed and GetEquipedSocketCount.
 * Clicking a book claims its reward first when one is pending, then opens the socket dialog, whose
 * callback rebuilds the list.
 */
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SealedBookDialog : DialogComponent
{
    public SealedBookRenderer m_sealedBookRendererPrefab;
    public TopGoodsBar m_topGoodsBarPrefab;

    public TabContainer m_tapContainer;
    public UIGrid m_uiGrid;
    public UIButton m_helpButton;
    public UITextureLoaderFromAssetBundle m_npcTexture;
    public UILabel m_npcLabel;
    public UILabel m_npcDescLabel;
    
    private readonly List<SealedBookRenderer> m_sealedBookList = new List<SealedBookRenderer>();

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so mission updates rebuild the list only while
        // the dialog is active.
        Engine.Instance.MissionManager.OnMissionsUpdated += SetSealedBookList;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Engine.Instance.MissionManager.OnMissionsUpdated -= SetSealedBookList;
    }

    protected override void Awake()
    {
        base.Awake();

        m_npcTexture.SetTextureName("SealedBook_npc");

        CreateTopGoodsBar();
        SetTabContainer();
        SetLabels();
    }

    private void CreateTopGoodsBar()
    {
        TopGoodsBar topGoodsBar = (TopGoodsBar)Instantiate(m_topGoodsBarPrefab);
        topGoodsBar.transform.parent = transform;
        topGoodsBar.transform.localScale = Vector3.one;
        // The top bar's close callback fades this dialog out, and its other callback opens the
        // shop dialog with the int it receives.
        topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.SealedBookTitle), () => { fadeOutEffect(0.0f); }, (int i) => { Engine.Instance.UIContainer.CreateShopDialog(i); }, null, TopGoodsBarType.NormalType);
    }

    private void SetTabContainer()
    {
        // A single tab titled with the dialog's name; index 0 is selected and later carries the
        // new-reward icon.
        m_tapContainer.SetTabbuttonText(new string[] { UIStringDatas.GetStringData(UIStringDatas.StringData.SealedBookTitle) }, false, true);
        m_tapContainer.selectedTabbuttonIndex = 0;
    }

    private void SetLabels()
    {
        m_npcLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SealedBookNPCName);
        m_npcDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SealedBookDesc);
    }

    public void SetData()
    {
        SetSealedBookList();
    }
    
    private void SetSealedBookList()
    {
        bool isUnlockRewardState = false;
        SealedBookTableInfo[] sealedBookArray = Engine.Instance.MissionManager.GetAllSealedBookTableInfo();

        Array.Sort(sealedBookArray, CompareSealdBookState);

        for (int i = 0; i < sealedBookArray.Length; i++)
        {
            // Existing renderers are reused by position, and new ones are made only when the list
            // grows.
            SealedBookRenderer renderer = i < m_sealedBookList.Count ? m_sealedBookList[i] : InstantiageRenderer();

            renderer.SetData(sealedBookArray[i], CheckCurrentState(sealedBookArray[i]), OnClickSealedBookRenderer);

            // Any book waiting in the repeat-complete state lights the tab's new icon.
            if (sealedBookArray[i].State == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
                isUnlockRewardState = true;
        }

        m_tapContainer.tabbuttons[0].newIconVisible = isUnlockRewardState;
        m_uiGrid.Reposition();
    }

    private SealedBookRenderer InstantiageRenderer()
    {
        SealedBookRenderer renderer = (SealedBookRenderer)Instantiate(m_sealedBookRendererPrefab);
        renderer.transform.parent = m_uiGrid.transform;
        renderer.transform.localPosition = Vector3.zero;
        renderer.transform.localScale = Vector3.one;
        // The name carries the index the renderer takes in the pool, e.g. the first one is
        // "SealedBookRenderer0".
        renderer.name = "SealedBookRenderer" + m_sealedBookList.Count;

        m_sealedBookList.Add(renderer);

        return renderer;
    }

    /// <summary>
    /// Order: repeat-complete books first, then books whose state works out to Unsealed, then
    /// higher MissionStatusType values, then lower IDs; for example two books with the same status
    /// and state sort by ID ascending.
    /// </summary>
    public int CompareSealdBookState(SealedBookTableInfo x, SealedBookTableInfo y)
    {
        if (x.State == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE && y.State != MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
            return -1;
        else if (y.State == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE && x.State != MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
            return 1;

        SealedBookRenderer.State xState = CheckCurrentState(x);
        SealedBookRenderer.State yState = CheckCurrentState(y);

        if (xState == SealedBookRenderer.State.Unsealed && yState != SealedBookRenderer.State.Unsealed)
            return -1;
        else if (yState == SealedBookRenderer.State.Unsealed && xState != SealedBookRenderer.State.Unsealed)
            return 1;

        if (x.State > y.State) return -1;
        else if (x.State < y.State) return 1;

        if (x.ID < y.ID) return -1;
        else if (x.ID > y.ID) return 1;

        return 0;
    }

    /// <summary>
    /// Repeat-complete maps to Unlock, and statuses other than reward-complete map to Lock. A
    /// reward-complete book is Unsealed when all its sockets match and Sealed when any stone is in.
    /// Otherwise it is Unlock, including when the player has no entry for it.
    /// </summary>
    private SealedBookRenderer.State CheckCurrentState(SealedBookTableInfo tableInfo)
    {
        MissionStatusType state = tableInfo.State;

        switch (state)
        {
            case MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE:
                return SealedBookRenderer.State.Unlock;
            case MissionStatusType.MISSION_STATUS_TYPE_REWARD_COMPLETE:
                SealedBookInfo[] bookInfoArray = Engine.Instance.PlayerInfo.SealedBookInfos;
                // With no book entries at all, the book counts as Unlock without scanning.
                if (bookInfoArray.Length <= 0) return SealedBookRenderer.State.Unlock;

                for (int i = 0; i < bookInfoArray.Length; i++)
                {
                    // A matching entry that is neither unsealed nor holds any stone does not
                    // return, so the scan goes on and ends at Unlock.
                    if (bookInfoArray[i].SealedBookID == tableInfo.ID)
                    {
                        if (IsUnsealed(bookInfoArray[i])) return SealedBookRenderer.State.Unsealed;
                        else if (GetEquipedSocketCount(bookInfoArray[i]) > 0) return SealedBookRenderer.State.Sealed;
                    }
                }

                return SealedBookRenderer.State.Unlock;
            default:
                return SealedBookRenderer.State.Lock;


        }
    }

    /// <summary>
    /// True only when every socket holds a stone whose type index equals that socket's type; a book
    /// with zero sockets counts as unsealed.
    /// </summary>
    public static bool IsUnsealed(SealedBookInfo sealedBookInfo)
    {
        for (int i = 0; i < sealedBookInfo.SealedBookSocketCount; i++)
        {

            StackItemInfo stackItemInfo = StackItemTable.GetInfo(sealedBookInfo.SealedBookStones[i]);
            //장착 한 스톤이 없으면 false
            if (stackItemInfo == null) return false;

            int stoneType = UIUnitConverter.GetSealSocketTypeIndexByStackItemType(stackItemInfo.StackItemType);
            //현재 스톤과 장착 한 스톤이 다른 타입이면 false
            if (stoneType != sealedBookInfo.SealedBookSocketType[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Counts sockets whose stone ID is not Invalid, looking only at the first
    /// SealedBookSocketCount entries.
    /// </summary>
    public static int GetEquipedSocketCount(SealedBookInfo sealedBookInfo)
    {
        int returnValue = 0;

        for (int i = 0; i < sealedBookInfo.SealedBookSocketCount; i++)
        {
            if (sealedBookInfo.SealedBookStones[i] != StackItemTableID.Invalid)
                returnValue++;
        }

        return returnValue;
    }

    private void OnClickSealedBookRenderer(int tableID)
    {
        SealedBookTableInfo tableInfo = MissionTable.GetSealedBookTableInfo(tableID);
        if (tableInfo == null) return;

        // A pending reward is claimed from the server first, and the socket dialog opens only in
        // the request's callback; otherwise the dialog opens at once.
        if (tableInfo.State == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
        {
            MissionRewardAction rewardAction = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
            rewardAction.OnRequestToServer(MissionType.MISSION_TYPE_SEALEDBOOK, tableID, () =>
            {
                CreateSealedBookScoketDialog(tableID);
            }, false);
        }
        else
        {
            CreateSealedBookScoketDialog(tableID);
        }
    }

    private void CreateSealedBookScoketDialog(int tableID)
    {
        // The callback rebuilds the list so states changed in the socket dialog show here.
        Engine.Instance.UIContainer.CreateSealedBookSocketDialog(tableID, () => SetSealedBookList());
    }

    public void OnCreateHelpDialog()
    {
        Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_SealedBook, SubHelpType.Help_SealedBook_1, null, true);
    }
}
