using System;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Another player's character: name, level, class, guild and equipment, with a button to ask them
/// as a friend (off when they already are one). showCharacterInfoEvent is told when it opens and
/// closes; onClose runs on close (it is the dialog's OnDispose).
/// </summary>
public class CharacterInfoDialog : CloseOnClickDialog
{
	public UILabel m_nameLabel;
	public UILabel m_levelLabel;
	public UILabel m_guildNameLabel;
	public UITextureLoaderFromAssetBundle m_classIcon;
	public InventoryRenderer[] m_equipRenderers;
	public UIButton m_addFriendButton;

	public Action<bool> showCharacterInfoEvent;

	CreatureInfo m_info;

	public void SetData(CreatureInfo info, CreatureRankingInfo rankingInfo, string guildName, Action onClose)
	{
		m_info = info;
		OnDispose = onClose;
		m_nameLabel.text = info.CreatureName;
		m_levelLabel.text = Util.MakeReadableLevel(info.Level);
		m_guildNameLabel.text = guildName;
		m_classIcon.SetTextureName(UIUnitConverter.GetPCJobTextureName(info.ClassID));
		for (int i = 0; i < m_equipRenderers.Length; i++)
		{
			bool shown = info.EquipItems != null && i < info.EquipItems.Length;
			m_equipRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_equipRenderers[i].setData(info.EquipItems[i], null);
			}
		}
		UpdateFriendStatus();
		if (showCharacterInfoEvent != null)
		{
			showCharacterInfoEvent(true);
		}
	}

	/// <summary>
	/// The friend button is off when the player is a friend or already asked.
	/// </summary>
	public void UpdateFriendStatus()
	{
		FriendsManager friends = Engine.Instance.FriendsManager;
		m_addFriendButton.isEnabled = friends.IndexToFriendInfo(FriendListType.FriendList, m_info.UserID) == null
			&& friends.IndexToFriendInfo(FriendListType.InvitedFriendList, m_info.UserID) == null;
	}

	/// <summary>
	/// The friend button closes the profile as its other buttons do, then asks and sends the player a
	/// friend request as the friend list's invite does; a request sent makes the player an invited one.
	/// </summary>
	public void OnAddFriendButtonClick()
	{
		UserID userID = m_info.UserID;
		UIContainer ui = Engine.Instance.UIContainer;
		OnButtonClick(m_addFriendButton.gameObject);
		ui.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendTitle),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Send), UIStringDatas.GetStringData(UIStringDatas.StringData.AskInvite), () =>
			{
				var boomerang = new PacketBoomerangForGameServer<FriendInviteRequestPacket, FriendInviteConfirmPacket>(new FriendInviteRequestPacket { InviteUserID = userID });
				ui.StartCoroutine(boomerang.Go(ui, OnInviteConfirm, false, null, true));
			});
	}

	static void OnInviteConfirm(FriendInviteConfirmPacket packet)
	{
		string notice = UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendFailed);
		if (packet.Result == ServerDefine.ResultCode.Success)
		{
			Engine.Instance.FriendsManager.Add(FriendListType.InvitedFriendList, new WarppedFriendInfo(packet.FriendInfo));
			notice = packet.FriendInfo.CreatureName + UIStringDatas.GetStringData(UIStringDatas.StringData.FriendInvitationUser) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriend);
		}
		Engine.Instance.UIContainer.CreateNotice(true, notice);
	}

	protected override void DisposeImplement()
	{
		if (showCharacterInfoEvent != null)
		{
			showCharacterInfoEvent(false);
		}
		base.DisposeImplement();
	}
}
