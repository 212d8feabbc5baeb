using System;
using System.Linq;
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The friends window. Its tabs list the friends, the requests received, the requests sent and
/// the recommended players (or the search result); a row click picks a player, and the buttons act
/// on that player by raising the matching request event, which FriendsListActions answers.
/// </summary>
public class FriendsListDialog : DialogComponent
{
	/// <summary>
	/// The friend list each tab shows.
	/// </summary>
	static readonly FriendListType[] TabLists =
	{
		FriendListType.FriendList,
		FriendListType.RequestFriendList,
		FriendListType.InvitedFriendList,
		FriendListType.RandomList,
	};

	public TabContainer tabContainer;
	public UIWrapContentEx m_listWrap;
	public UIInput m_searchInput;
	public UIButton m_deleteButton;
	public UIButton m_inviteButton;
	public UIButton m_acceptButton;
	public UIButton m_refuseButton;
	public UIButton m_cancelInviteButton;
	public UIButton m_sendTicketButton;
	public UIButton m_sendAllTicketButton;
	public UIButton m_moveVillageButton;
	public UIButton m_asyncBattleButton;
	public UIButton m_characterInfoButton;
	public UIButton m_refreshButton;
	public UIButton m_searchButton;
	public UIButton m_shopButton;

	public int startTabIndex;

	public Action<WarppedFriendInfo> OnDeleteFriendRequest;
	public Action<WarppedFriendInfo> OnInviteFriendRequest;
	public Action<WarppedFriendInfo> OnRequestFriendAcceptRequest;
	public Action<WarppedFriendInfo> OnRequestFriendCancelRequest;
	public Action<WarppedFriendInfo> OnSendTicketRequest;
	public Action<WarppedFriendInfo> OnMoveFriendsVillageRequest;
	public Action<WarppedFriendInfo> OnAsyncBattleRequest;
	public Action<WarppedFriendInfo> OnCharacterInfoRequest;
	public Action<WarppedFriendInfo> OnInvitedFriendCacnelRequest;
	public Action OnRandomFriendRefreshRequest;
	public Action OnSendAllTicketRequest;
	public Action<string> OnSearchFriend;
	public Action<int> ShowShopDialog;

	WarppedFriendInfo[] m_shownList = new WarppedFriendInfo[0];
	WarppedFriendInfo m_selected;

	/// <summary>
	/// Opens on startTabIndex with the lists the friends manager holds.
	/// </summary>
	public void SetMyPlayerFriendList()
	{
		m_listWrap.onInitializeItem = OnInitializeItem;
		tabContainer.OnTabSelected += OnTabSelected;
		tabContainer.selectedTabbuttonIndex = startTabIndex;
	}

	void OnTabSelected(int index)
	{
		FriendListType type = TabLists[index];
		m_shownList = Engine.Instance.FriendsManager.GetList(type) ?? new WarppedFriendInfo[0];
		m_selected = null;
		m_listWrap.SetDatas(m_shownList);

		m_deleteButton.gameObject.SetActive(type == FriendListType.FriendList);
		m_sendTicketButton.gameObject.SetActive(type == FriendListType.FriendList);
		m_sendAllTicketButton.gameObject.SetActive(type == FriendListType.FriendList);
		m_moveVillageButton.gameObject.SetActive(type == FriendListType.FriendList);
		m_asyncBattleButton.gameObject.SetActive(type == FriendListType.FriendList);
		m_acceptButton.gameObject.SetActive(type == FriendListType.RequestFriendList);
		m_refuseButton.gameObject.SetActive(type == FriendListType.RequestFriendList);
		m_cancelInviteButton.gameObject.SetActive(type == FriendListType.InvitedFriendList);
		m_inviteButton.gameObject.SetActive(type == FriendListType.RandomList);
		m_refreshButton.gameObject.SetActive(type == FriendListType.RandomList);
	}

	/// <summary>
	/// The shown list follows the friends manager, which the replies to the requests change.
	/// </summary>
	void Update()
	{
		int index = tabContainer.selectedTabbuttonIndex;
		if (index >= 0 && !Engine.Instance.FriendsManager.GetList(TabLists[index]).SequenceEqual(m_shownList))
		{
			OnTabSelected(index);
		}
	}

	void OnInitializeItem(GameObject row, int wrapIndex, int realIndex, object data)
	{
		WarppedFriendInfo info = (WarppedFriendInfo)data;
		UILabel label = row.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = info.m_info.CreatureName;
		}
	}

	/// <summary>
	/// Shows a player's changed data (e.g. the ticket just sent) if their list is the one shown.
	/// </summary>
	public void RendererDataChange(FriendListType type, WarppedFriendInfo info)
	{
		if (TabLists[tabContainer.selectedTabbuttonIndex] == type)
		{
			OnTabSelected(tabContainer.selectedTabbuttonIndex);
		}
	}

	/// <summary>
	/// Turns the buttons that act on the friend list on or off (off while a request is out).
	/// </summary>
	public void SetButtonsUsingFriendsList(bool enable)
	{
		m_sendTicketButton.isEnabled = enable;
		m_sendAllTicketButton.isEnabled = enable;
		m_deleteButton.isEnabled = enable;
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_listWrap.transform.childCount; i++)
		{
			if (target == m_listWrap.transform.GetChild(i).gameObject && i < m_shownList.Length)
			{
				m_selected = m_shownList[i];
				// A friend sent a ticket today is not sent another.
				m_sendTicketButton.isEnabled = !m_selected.m_info.IsSend;
				return;
			}
		}

		if (target == m_sendAllTicketButton.gameObject)
		{
			Util.Fire(OnSendAllTicketRequest);
		}
		else if (target == m_refreshButton.gameObject)
		{
			Util.Fire(OnRandomFriendRefreshRequest);
		}
		else if (target == m_searchButton.gameObject)
		{
			if (OnSearchFriend != null)
			{
				OnSearchFriend(m_searchInput.value);
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (ShowShopDialog != null)
			{
				ShowShopDialog(0);
			}
		}
		else if (target == m_deleteButton.gameObject)
		{
			Raise(OnDeleteFriendRequest);
		}
		else if (target == m_inviteButton.gameObject)
		{
			Raise(OnInviteFriendRequest);
		}
		else if (target == m_acceptButton.gameObject)
		{
			Raise(OnRequestFriendAcceptRequest);
		}
		else if (target == m_refuseButton.gameObject)
		{
			Raise(OnRequestFriendCancelRequest);
		}
		else if (target == m_cancelInviteButton.gameObject)
		{
			Raise(OnInvitedFriendCacnelRequest);
		}
		else if (target == m_sendTicketButton.gameObject)
		{
			Raise(OnSendTicketRequest);
		}
		else if (target == m_moveVillageButton.gameObject)
		{
			Raise(OnMoveFriendsVillageRequest);
		}
		else if (target == m_asyncBattleButton.gameObject)
		{
			Raise(OnAsyncBattleRequest);
		}
		else if (target == m_characterInfoButton.gameObject)
		{
			Raise(OnCharacterInfoRequest);
		}
		else
		{
			fadeOutEffect(0f);
		}
	}

	/// <summary>
	/// Raises a request about the picked player; nothing without one.
	/// </summary>
	void Raise(Action<WarppedFriendInfo> request)
	{
		if (request != null && m_selected != null)
		{
			request(m_selected);
		}
	}
}
