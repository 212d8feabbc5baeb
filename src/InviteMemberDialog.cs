/*
 * Shows a scrollable list of players who can be invited to the current battle and sends an invite
 * request when a row's button is pressed. SetData(bool) builds Friend and Guild tabs and refreshes
 * at once. SetData(string[]) hides the tabs, fixes the Guild list, keeps the names already joined,
 * and refreshes one frame later. OnInvalidate fetches members from PartyManager, drops current
 * party members, sorts the rest into m_memberList and hands that array to the wrap content. The
 * wrap content then calls OnInitializeItem to fill each InviteMemberRenderer row, and row clicks
 * come back through InviteButtonClick.
 */
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using System.Collections;
using System.Collections.Generic;

public class InviteMemberDialog : DialogComponent
{
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_emptyInfoLabel;
    [SerializeField]
    private TabContainer m_tabContainer;
    [SerializeField]
    private UIWrapContentEx m_wrapContentEx;
    [SerializeField]
    private UIScrollView m_scrollView;

    /// <summary>
    /// Tab index to invite type; position i here must match the i-th tab button, because
    /// OnSelectTab maps the container's index straight into this list.
    /// </summary>
    private List<PartyInviteType> m_tabList = new List<PartyInviteType>();
    private PartyInviteType m_selectedTab = PartyInviteType.Friend;

    /// <summary>
    /// Filtered and sorted rows currently on screen; OnInitializeItem reads it by realIndex, so it
    /// must be replaced before the wrap content is given new data.
    /// </summary>
    private PartyMemberInfo[] m_memberList;
    /// <summary>
    /// Names already taking part, set only by SetData(string[]); null means no name is blocked.
    /// </summary>
    private string[] m_joinMember;

    protected override void Start()
    {
        base.Start();

        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.InviteMemberTitle);
        m_emptyInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PartyInvitationNone);
    }

    private void OnSelectTab(int nIndex)
    {
        // nIndex is the tab button's position and indexes m_tabList directly; picking the tab
        // already shown is ignored, so the list is not rebuilt.
        PartyInviteType selectedTab = m_tabList[nIndex];
        if (m_selectedTab != selectedTab)
        {
            m_selectedTab = selectedTab;
            OnInvalidate();
        }
    }

    public void SetData(bool bJoinGuild)
    {
        InitTabList();
        InitTabButtons();
        OnInvalidate();
    }

    public void SetData(string[] creatureName)
    {
        // Only one list is shown on this path, so the tab row is hidden when it exists.
        if (m_tabContainer != null)
            m_tabContainer.gameObject.SetActive(false);

        m_joinMember = creatureName;
        m_selectedTab = PartyInviteType.Guild;

        StartCoroutine(OnInitializeGuildData());
    }

    IEnumerator OnInitializeGuildData()
    {
        // Waits one frame, so for a dialog created in the same frame Start has run first and its
        // default empty-info text cannot overwrite the guild alert OnInvalidate may set.
        yield return null;

        OnInvalidate(false);
    }

    private void InitTabList()
    {
        // Friend then Guild: this order decides which tab index selects which list.
        m_tabList.Add(PartyInviteType.Friend);
        m_tabList.Add(PartyInviteType.Guild);
    }

    private void InitTabButtons()
    {
        for (int i = 0; i < m_tabList.Count; ++i)
        {
            string label = string.Empty;
            switch (m_tabList[i])
            {
                case PartyInviteType.Friend:
                    label = UIStringDatas.GetStringData(UIStringDatas.StringData.InvitePartyMember);
                    break;
                case PartyInviteType.Guild:
                    label = UIStringDatas.GetStringData(UIStringDatas.StringData.InviteGuildMember);
                    break;
                default:
                    break;
            }

            // A type with no label gets no button.
            if (string.IsNullOrEmpty(label) == false)
            {
                m_tabContainer.AddTabbutton(label);
            }
        }

        // Subscribed after all buttons exist, then the container is told to redraw them.
        m_tabContainer.OnTabSelected += OnSelectTab;
        m_tabContainer.InvalidateTabbuttons();
    }

    private void OnInvalidate(bool basicSort = true)
    {
        // The empty-list message tells a player with no guild why the Guild tab is empty; any
        // other empty list gets the generic message.
        if (m_selectedTab == PartyInviteType.Guild && !Engine.Instance.GuildManager.HasJoinedGuild())
            m_emptyInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildHasNotJoinedAlert);
        else
            m_emptyInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PartyInvitationNone);

        PartyMemberInfo[] infos = Engine.Instance.PartyManager.GetInviteMemberList(m_selectedTab);

        List<PartyMemberInfo> memberList = new List<PartyMemberInfo>();

        // Current party members are dropped; e.g. 5 candidates with 2 already in the party leave 3
        // rows.
        for (int i = 0; i < infos.Length; i++)
        {
            if (Engine.Instance.PartyManager.IsPartyMember(infos[i].userInfo.UserID) == false)
            {
                memberList.Add(infos[i]);
            }
        }

        m_memberList = memberList.ToArray();

        // Sorted before the wrap content gets the array, so row order matches realIndex order in
        // m_memberList.
        System.Array.Sort(m_memberList, new BasiceMemberInfoCompare());

        // The callback is set before SetDatas so every row built from the new data goes through
        // OnInitializeItem.
        m_wrapContentEx.onInitializeItem = OnInitializeItem;
        m_wrapContentEx.SetDatas(m_memberList, false);
        m_wrapContentEx.ResetAllPosition();
    }

    class GuildBattleMemberInfoSortCompare : IComparer<PartyMemberInfo>
    {
        //온라인 유저가 앞에, 오프라인 유저가 뒤에 오도록 정렬
        public int Compare(PartyMemberInfo x, PartyMemberInfo y)
        {
            // The three stored names are tested in order and the first one that matches x or y
            // decides the result; if none match, online status alone decides and equal status
            // returns 0.
            if (LocalDataContainer.BackupGuildBattleMemberData1 == x.userInfo.UserName && x.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData1 == x.userInfo.UserName && !x.isOnline && y.isOnline)
                return -1;
            else if (LocalDataContainer.BackupGuildBattleMemberData1 == y.userInfo.UserName && x.isOnline && !y.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData1 == y.userInfo.UserName && y.isOnline)
                return -1;

            if (LocalDataContainer.BackupGuildBattleMemberData2 == x.userInfo.UserName && x.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData2 == x.userInfo.UserName && !x.isOnline && y.isOnline)
                return -1;
            else if (LocalDataContainer.BackupGuildBattleMemberData2 == y.userInfo.UserName && x.isOnline && !y.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData2 == y.userInfo.UserName && y.isOnline)
                return -1;

            if (LocalDataContainer.BackupGuildBattleMemberData3 == x.userInfo.UserName && x.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData3 == x.userInfo.UserName && !x.isOnline && y.isOnline)
                return -1;
            else if (LocalDataContainer.BackupGuildBattleMemberData3 == y.userInfo.UserName && x.isOnline && !y.isOnline)
                return 1;
            else if (LocalDataContainer.BackupGuildBattleMemberData3 == y.userInfo.UserName && y.isOnline)
                return -1;

            if (x.isOnline && !y.isOnline)
                return 1;
            else if (!x.isOnline && y.isOnline)
                return -1;
            else
                return 0;
        }
    }

    class BasiceMemberInfoCompare : IComparer<PartyMemberInfo>
    {
        public int Compare(PartyMemberInfo left, PartyMemberInfo right)
        {
            // Ranks members of a previous match of the current combat type first, then online
            // members, then higher level. Example: an offline level 30 previous member sorts
            // before an online level 50 non-member. Two members with the same status and level
            // compare 0, and Array.Sort does not keep their input order.
            bool bLeftPreMember = Engine.Instance.PartyManager.IsPreviousePlayMember(Engine.Instance.CombatType, left.userInfo.UserID);
            bool bRightPreMember = Engine.Instance.PartyManager.IsPreviousePlayMember(Engine.Instance.CombatType, right.userInfo.UserID);

            if (bLeftPreMember != bRightPreMember)
            {
                //[1. 대전이력 유저 2. 나머지 유저]
                if (bLeftPreMember)
                    return -1;
                else if (bRightPreMember)
                    return 1;
            }
            else if (left.isOnline != right.isOnline)
            {
                //[1. 접속 중 유저 2. 나머지 유저]
                if (left.isOnline)
                    return -1;
                else if (right.isOnline)
                    return 1;
            }
            else
            {
                //같으면 레벨이 높은 사람이 우선이 되게 정렬
                if (left.userInfo.Level > right.userInfo.Level)
                    return -1;
                else if (left.userInfo.Level < right.userInfo.Level)
                    return 1;
            }

            return 0;
        }

    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex, object data)
    {
        InviteMemberRenderer renderer = go.GetComponent<InviteMemberRenderer>();
        // realIndex is the data position and wrapIndex the pooled object slot, so the member comes
        // from m_memberList by realIndex.
        renderer.SetData(m_memberList[realIndex], InviteButtonClick);
    }

    private void InviteButtonClick(UserID id, bool isOnline, string creatureName)
    {
        // In a guild battle a name that already joined is refused with a notice and no request is
        // sent.
        if (Engine.Instance.CombatType == CombatType.GuildBattle && IsJoinMember(creatureName))
        {
            Engine.Instance.UIContainer.CreateDialog(0,
                                                 UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                 UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                 UIStringDatas.GetStringData(UIStringDatas.StringData.AlreadyInviteMember));
        }
        else
        {
            BattleFriendInviteRequestPacket requestPacket = new BattleFriendInviteRequestPacket();
            requestPacket.InviteUserID = id;
            // The flag follows the tab on screen, not the member's origin.
            requestPacket.IsGuildMember = (m_selectedTab == PartyInviteType.Guild);

            // Only guild battles send IsAI; an offline member invited there is flagged as AI.
            if (Engine.Instance.CombatType == CombatType.GuildBattle)
                requestPacket.IsAI = !isOnline;

            PacketBoomerangForGameServer<BattleFriendInviteRequestPacket, BattleFriendInviteConfirmPacket> friendInvite =
                new PacketBoomerangForGameServer<BattleFriendInviteRequestPacket, BattleFriendInviteConfirmPacket>(requestPacket);

            // The coroutine runs on this dialog and calls FriendInviteConfirm with the reply
            // packet.
            StartCoroutine(friendInvite.Go(this, FriendInviteConfirm));
        }
    }

    private void FriendInviteConfirm(BattleFriendInviteConfirmPacket packet)
    {
        // The reply's contents are not read; only the combat type picks which 1.5-second notice
        // appears.
        if (Engine.Instance.CombatType == CombatType.GuildBattle)
            Engine.Instance.UIContainer.CreateNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildMemberInviteTxt), null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f, -1);
        else
            Engine.Instance.UIContainer.CreateNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.FriendInviteComplete), null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f, -1);
    }

    public void OnButtonClick()
    {
        fadeOutEffect();
    }

    public bool IsJoinMember(string creatureName)
    {
        // No join list means no name counts as joined.
        if (m_joinMember == null)
            return false;

        for (int i = 0; i < m_joinMember.Length; ++i)
        {
            // Exact, case-sensitive string match against each stored name.
            if (creatureName == m_joinMember[i])
                return true;
        }
        return false;
    }
}
