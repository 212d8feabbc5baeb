/*
 * Drives the friend-list dialog's actions. Each gesture raised by FriendsListDialog is routed here
 * and may first be confirmed through an alert dialog. It is then sent to the game server as a
 * request/confirm packet pair, and the reply updates the shared FriendsManager lists and a HUD
 * notice label. Between confirm and reply the target friend is held in m_lockedUserID, which the
 * reply handler reads and then clears, so each flow locks before sending and unlocks when its
 * reply or cancel arrives. Sending tickets to all friends walks the friend list one request at a
 * time, each reply starting the next. Navigation, battle and character requests are not handled
 * here but forwarded through public delegates.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using Assets.Script.Engine;

namespace Assets.Script
{
	public class FriendsListActions
	{
		/// <summary>
		/// Seconds in a day; GetRemainSecond subtracts the time already passed today from it to get
		/// a ticket cooldown that ends at midnight of game time.
		/// </summary>
		public const int REMAIN_SECOND = 86400;
		
		HUDScene m_uiScene;
		/// <summary>
		/// The friend the current confirm/reply flow acts on. The parameterless wrapper has a null
		/// m_info and stands for nothing locked; reply handlers read m_info.UserID from here, so a
		/// friend must be locked before a request is sent and stays set until the reply handler
		/// unlocks it.
		/// </summary>
		WarppedFriendInfo m_lockedUserID = new WarppedFriendInfo();
		FriendsListDialog m_friendListDialog;

		/// <summary>
		/// Set by the owner; each forwarding method below checks for null first, so an unset
		/// delegate makes that gesture do nothing.
		/// </summary>
		public System.Action<UserID> RequestMoveFriendVillage;
		public System.Action<UserID> RequestVisitCampfire;
		public System.Action<UserID,ClassID> RequestAsyncBattle;
		public System.Action<UserID,ClassID> RequestCharacterInfo;

		string m_searchTargetName;

		/// <summary>
		/// Friend list fetched when the send-all dialog opens, walked in order by m_friendsListIdx,
		/// which each send-all step advances by one.
		/// </summary>
		WarppedFriendInfo[] m_friendsList;
		int m_friendsListIdx;
		
		/// <summary>
		/// Fills the dialog with the player's friends first, then subscribes a handler to each of
		/// the dialog's action events.
		/// </summary>
		public FriendsListActions(HUDScene hudScene, FriendsListDialog friendsListDialog)
		{
			m_uiScene = hudScene;
			m_friendListDialog = friendsListDialog;
			m_friendListDialog.SetMyPlayerFriendList();
			m_friendListDialog.OnDeleteFriendRequest += CreateDeleteFriendConfirmDialog;
			m_friendListDialog.OnInviteFriendRequest += CreateInviteNotice;
			m_friendListDialog.OnRequestFriendAcceptRequest += OnRequestFriendAcceptRequestPacket;
			m_friendListDialog.OnRequestFriendCancelRequest += OnRequestFriendCancelPacket;
			m_friendListDialog.OnSendTicketRequest += OnSendTicketRequestNotice;
			m_friendListDialog.OnRandomFriendRefreshRequest += OnRandomFriendsRequestPacket;
			m_friendListDialog.OnMoveFriendsVillageRequest += OnMoveFriendsVillageBoomerang;
			m_friendListDialog.OnAsyncBattleRequest += OnAsyncBattleRequestBoomerang;
			m_friendListDialog.OnCharacterInfoRequest += OnCharacterInfoRequestBoomerang;
			m_friendListDialog.OnInvitedFriendCacnelRequest += OnInvitedFirendCancelNotice;
			m_friendListDialog.OnSearchFriend += SendSearchUserPacket;
			m_friendListDialog.OnSendAllTicketRequest += OnSendAllTicketRequestNotice;
		}
		
		/// <summary>
		/// Locks the friend first so the confirm callback knows whom to delete; the alert's cancel
		/// callback only unlocks.
		/// </summary>
		void CreateDeleteFriendConfirmDialog(WarppedFriendInfo info)
		{
			LockFriendInfo(info);
		
			Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.FriendDelete),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Delete),UIStringDatas.GetStringData(UIStringDatas.StringData.RemoveFriend),
				OnDeleteFriendRequestPacket,UnlockFriendInfo);
		}
		
		void OnDeleteFriendRequestPacket()
		{
			FriendDeleteRequestPacket requestPacket = new FriendDeleteRequestPacket();
			// The target comes from the lock set by CreateDeleteFriendConfirmDialog, because the
			// alert's confirm callback takes no arguments.
			requestPacket.DeleteUserID = m_lockedUserID.m_info.UserID;
		
			PacketBoomerangForGameServer<FriendDeleteRequestPacket, FriendDeleteConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<FriendDeleteRequestPacket, FriendDeleteConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnFriendsDeleteConfirmReceived(receivePacket),true));
		}
		
		void OnFriendsDeleteConfirmReceived(FriendDeleteConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success )
			{
				// Remove is handed a fresh wrapper whose FriendInfo carries only the locked
				// friend's UserID.
				FriendInfo temp = new FriendInfo();
				temp.UserID = m_lockedUserID.m_info.UserID;
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.FriendList,new WarppedFriendInfo(temp));
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.DeleteFriend));
			}
			else
			{
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.DeleteFriendFailed));
				Util.EditorDebugModeLog("Friends Delete Failed! : " + packet.Result);
			}
			// Unlocks on both outcomes so the next action starts from an empty lock.
			UnlockFriendInfo();
		}
		
		void CreateInviteNotice(WarppedFriendInfo info)
		{
			LockFriendInfo(info);
			
			Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendTitle),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Send),UIStringDatas.GetStringData(UIStringDatas.StringData.AskInvite),
				OnInviteFriendRequestPacket,UnlockFriendInfo);
		}
		
		void OnInviteFriendRequestPacket()
		{
			FriendInviteRequestPacket requestPacket = new FriendInviteRequestPacket();
			requestPacket.InviteUserID = m_lockedUserID.m_info.UserID;
		
			PacketBoomerangForGameServer<FriendInviteRequestPacket, FriendInviteConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<FriendInviteRequestPacket, FriendInviteConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnFriendsInviteConfirmReceived(receivePacket),false,null,true));
		}
		
		void FriendInviteFailed(PacketBoomerangResult result)
		{
		    Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.FriendInvitationFailed),UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),UIStringDatas.GetStringData(UIStringDatas.StringData.FriendInvitationFailedNotice));
		}
		
		/// <summary>
		/// On success the server's FriendInfo is added to the invited list and, if a random list
		/// has been loaded, the same user is removed from it.
		/// </summary>
		void OnFriendsInviteConfirmReceived(FriendInviteConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success)
			{
				FriendInfo data = packet.FriendInfo;
				Engine.Engine.Instance.FriendsManager.Add(FriendListType.InvitedFriendList, new WarppedFriendInfo(data));	
				{
					bool hasRandomList = Engine.Engine.Instance.FriendsManager.HasSameTypeList(FriendListType.RandomList);
					if(hasRandomList)
						Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RandomList, new WarppedFriendInfo (packet.FriendInfo));
				}
				// The notice joins the invitee's creature name with two localized strings.
				m_uiScene.setNoticeLabel(0, data.CreatureName + UIStringDatas.GetStringData(UIStringDatas.StringData.FriendInvitationUser) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriend));
			}
			else
			{
				m_uiScene.setNoticeLabel(0,UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendFailed));
				Util.EditorDebugModeLog("Friends AskInvite Failed! : " + packet.Result);
			}
			// Unlocks whether or not the invite succeeded.
			UnlockFriendInfo();
		}
		
		void OnInvitedFirendCancelNotice(WarppedFriendInfo id)
		{
			LockFriendInfo(id);
		
			// The confirm text is the FriendUserInvite template formatted with the user's name and
			// creature name.
			Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.RequestFriend),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.FriendUserInvite), id.m_info.UserName, id.m_info.CreatureName),
				OnRequestFriendCancelInviteRequestPacket,UnlockFriendInfo);
		}
		
		void OnRequestFriendCancelInviteRequestPacket()
		{
			// Like the other senders, reads the target from the lock set when the confirm dialog
			// opened.
			Util.EditorDebugModeLog("request cancel Invite Friend Request : " + m_lockedUserID.m_info.UserID.RawValue);
		
			FriendCancelInviteRequestPacket requestPacket = new FriendCancelInviteRequestPacket();
			requestPacket.InviteeUserID = m_lockedUserID.m_info.UserID;
		
			PacketBoomerangForGameServer<FriendCancelInviteRequestPacket, FriendCancelInviteConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<FriendCancelInviteRequestPacket, FriendCancelInviteConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnRequestFriendCancelInviteReceived(receivePacket),true));
		}
		
		void OnRequestFriendCancelInviteReceived(FriendCancelInviteConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success )
			{
				FriendInfo temp = new FriendInfo();
				temp.UserID = m_lockedUserID.m_info.UserID;
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.InvitedFriendList,new WarppedFriendInfo(temp));
				m_uiScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CancelInviteFriendComplete));
			}
			else
			{
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.CancelInviteFriendFailed));
				Util.EditorDebugModeLog("Request Cancel Invite Friends Accept Failed! : " + packet.Result);
			}
			UnlockFriendInfo();
		}
		
		/// <summary>
		/// Unlike the dialog-driven flows this sends at once without confirmation; the screen is
		/// blocked for 2 seconds, and the reply handler or the failure callback turns the dimmer
		/// off.
		/// </summary>
		void OnRequestFriendAcceptRequestPacket(WarppedFriendInfo id)
		{
			Engine.Engine.Instance.UIContainer.BlockScreen(dim:false, durationSec:2f);
		
			Util.EditorDebugModeLog("request Accept Request : " + id.m_info.UserID.RawValue);
		
			RequestFriendAcceptRequestPacket requestPacket = new RequestFriendAcceptRequestPacket();
			requestPacket.AcceptUserID = id.m_info.UserID;
			LockFriendInfo(id);
		
			PacketBoomerangForGameServer<RequestFriendAcceptRequestPacket, RequestFriendAcceptConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<RequestFriendAcceptRequestPacket, RequestFriendAcceptConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnRequestFriendAcceptConfirmReceived(receivePacket),true,result=>OnFailPacketReceive(result)));
		}
		
		void OnRequestFriendAcceptConfirmReceived(RequestFriendAcceptConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success)
			{
				FriendInfo temp = new FriendInfo();
				temp.UserID = m_lockedUserID.m_info.UserID;
				// The full entry is fetched from the request list before it is removed there,
				// because after the removal below there would be nothing left to add to the friend
				// list.
				WarppedFriendInfo FriendData = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.RequestFriendList,m_lockedUserID.m_info.UserID);
				// Removes the user from every list it could appear in as a non-friend, then adds
				// the entry fetched above as a friend.
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RequestFriendList,new WarppedFriendInfo(temp));
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.InvitedFriendList,new WarppedFriendInfo(temp));
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RandomList,new WarppedFriendInfo(temp));
				Engine.Engine.Instance.FriendsManager.Add(FriendListType.FriendList,FriendData);
				m_uiScene.setNoticeLabel(0, UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendConfirm));
				// Accepting changes the friend list, so the active HUD's common menu buttons are
				// refreshed.
				InvalidateCommonMenuButtons();
			}
			else
			{
				m_uiScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.InviteMaxFriendConfirmFailed));
				Util.EditorDebugModeLog("Request Friends Accept Failed! : " + packet.Result);
			}
			UnlockFriendInfo();
			DisableDimmer();
		}
		
		/// <summary>
		/// Declines an incoming request without a confirm dialog, blocking the screen for 0.8
		/// seconds.
		/// </summary>
		void OnRequestFriendCancelPacket(WarppedFriendInfo id)
		{
			Engine.Engine.Instance.UIContainer.BlockScreen(dim:false, durationSec:0.8f);
		
			Util.EditorDebugModeLog("request cancel Request : " + id.m_info.UserID.RawValue);
		
			RequestFriendCancelRequestPacket requestPacket = new RequestFriendCancelRequestPacket();
			requestPacket.CancelUserID = id.m_info.UserID;
			LockFriendInfo(id);
		
			PacketBoomerangForGameServer<RequestFriendCancelRequestPacket, RequestFriendCancelConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<RequestFriendCancelRequestPacket, RequestFriendCancelConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnRequestFriendCancelConfirmReceived(receivePacket),true));
		}
		
		void OnRequestFriendCancelConfirmReceived(RequestFriendCancelConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success )
			{
				FriendInfo temp = new FriendInfo();
				temp.UserID = m_lockedUserID.m_info.UserID;
				// Drops the declined user from both the request list and the random list.
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RequestFriendList,new WarppedFriendInfo(temp));
				Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RandomList,new WarppedFriendInfo(temp));
				m_uiScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.DeniedFriencInvite));
				InvalidateCommonMenuButtons();
			}
			else
			{
				m_uiScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.DeniedFriencInviteFailed));
				Util.EditorDebugModeLog("Request Friends Cancel Failed! : " + packet.Result);
			}
			UnlockFriendInfo();
		}

		/// <summary>
		/// Refreshes the menu buttons of whichever HUD is active: a village HUD found on the scene
		/// object or its children, otherwise a campfire HUD among the children. If neither is found
		/// nothing happens.
		/// </summary>
		void InvalidateCommonMenuButtons()
		{
			var village = m_uiScene as VillageHUDScene;
			if(village != null)
			{
				VillageHUDScene uiScene = m_uiScene.GetComponentInChildren<VillageHUDScene>();
				if(uiScene != null){
					uiScene.InvalidateCommonMenuButtons();
				}
			}
			else
			{
				var camp = m_uiScene.GetComponentInChildren<CampFireHUDScene>();
				if(camp != null)
					camp.InvalidateCommonMenuButtons();
			}
		}
		
		void OnSendTicketRequestNotice(WarppedFriendInfo id)
		{
			LockFriendInfo(id);
			
			Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicket),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Send),UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketToFriend),
				OnSendTicketRequestPacket,UnlockFriendInfo);
		}
		
		void OnSendTicketRequestPacket()
		{
			FriendSendTicketRequestPacket requestPacket = new FriendSendTicketRequestPacket();
			requestPacket.FriendUserID = m_lockedUserID.m_info.UserID;
		
			PacketBoomerangForGameServer<FriendSendTicketRequestPacket, FriendSendTicketConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<FriendSendTicketRequestPacket, FriendSendTicketConfirmPacket>(requestPacket);
		
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnSendTicketConfirmReceived(receivePacket),true));
		}
		
		void OnSendTicketConfirmReceived(FriendSendTicketConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success )
			{
				Util.EditorDebugModeLog("Send Ticket Confirm!");
				WarppedFriendInfo FriendData = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.FriendList,m_lockedUserID.m_info.UserID);
				// Starts the local cooldown: RemainSec becomes the seconds left until midnight and
				// IsSend marks the ticket as sent. The change is then written back to the manager
				// and the dialog row is redrawn.
				FriendData.m_info.RemainSec = GetRemainSecond();
				FriendData.m_info.IsSend = true;
				Engine.Engine.Instance.FriendsManager.FriendInfoDataChange(FriendListType.FriendList,FriendData);
				m_friendListDialog.RendererDataChange(FriendListType.FriendList,FriendData);
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketComplete));
			}
			else
			{
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketCompleteFailed));
				Util.EditorDebugModeLog("Send Ticket Failed! : " + packet.Result);
			}
			UnlockFriendInfo();
		}

		/// <summary>
		/// Fetches the list and resets the index before the dialog opens; confirming starts the
		/// walk, and no cancel callback is given since nothing is locked yet.
		/// </summary>
		void OnSendAllTicketRequestNotice()
		{
			m_friendsList = Engine.Engine.Instance.FriendsManager.GetList(FriendListType.FriendList);
			m_friendsListIdx = 0;
			Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle, UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicket),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Send),UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketToAllFriends),
				OnSendAllTicketRequestPacket);
		}

		/// <summary>
		/// Sends to one friend, then continues from the reply. Friends who already received a
		/// ticket are skipped through recursion, so a long run of already-sent friends deepens the
		/// stack. An empty friend list goes straight to the end notice.
		/// </summary>
		void OnSendAllTicketRequestPacket()
		{
			// BlockScreen is called on every step, including friends that are skipped.
			Engine.Engine.Instance.UIContainer.BlockScreen(dim:false, durationSec:2f);
			// A friend is sent a ticket only if the manager's entry says none has gone out yet.
			// For example, with three friends where the second has IsSend true, indices 0 and 2
			// are sent and index 1 is skipped through the else branch.
			if(m_friendsList.Length > 0 && CheckFriendInfoSendStatus() == false)
			{
				LockFriendInfo(m_friendsList[m_friendsListIdx]);
				FriendSendTicketRequestPacket requestPacket = new FriendSendTicketRequestPacket();
				requestPacket.FriendUserID = m_lockedUserID.m_info.UserID;
				
				PacketBoomerangForGameServer<FriendSendTicketRequestPacket, FriendSendTicketConfirmPacket> boomerang
					= new PacketBoomerangForGameServer<FriendSendTicketRequestPacket, FriendSendTicketConfirmPacket>(requestPacket);
				
				m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				    OnSendAllTicketConfirmReceived(receivePacket),true,result=>OnFailPacketReceive(result)));
			}
			else
			{
				// Skipping advances past the current friend and recurses into the next index, or
				// finishes when the index reaches the list length.
				m_friendsListIdx++;
				if(m_friendsListIdx < m_friendsList.Length)
					OnSendAllTicketRequestPacket();
				else
				{
					//result success notice
					m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketComplete));
					// On finishing, the dialog's friend-list buttons are called with true and the
					// dimmer is cleared.
					m_friendListDialog.SetButtonsUsingFriendsList(true);
					DisableDimmer();
				}
			}
		}
		
		/// <summary>
		/// Reads IsSend from the manager's entry for the current index's UserID rather than from
		/// the list entry itself.
		/// </summary>
		bool CheckFriendInfoSendStatus()
		{
			WarppedFriendInfo FriendData = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.FriendList,m_friendsList[m_friendsListIdx].m_info.UserID);
			return FriendData.m_info.IsSend;
		}
		
		/// <summary>
		/// Each successful reply updates that friend exactly as a single send does, unlocks, then
		/// advances the index and starts the next step. After the last index it shows the
		/// completion notice.
		/// </summary>
		void OnSendAllTicketConfirmReceived(FriendSendTicketConfirmPacket packet)
		{
			if( packet.Result == ServerDefine.ResultCode.Success )
			{
				Util.EditorDebugModeLog("Send All Ticket Confirm : "+ m_friendsListIdx + "/" + m_friendsList.Length);
				WarppedFriendInfo FriendData = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.FriendList,m_lockedUserID.m_info.UserID);
				FriendData.m_info.RemainSec = GetRemainSecond();
				FriendData.m_info.IsSend = true;
				Engine.Engine.Instance.FriendsManager.FriendInfoDataChange(FriendListType.FriendList,FriendData);
				
				m_friendListDialog.RendererDataChange(FriendListType.FriendList,FriendData);
				UnlockFriendInfo();
				
				m_friendsListIdx++;
				if(m_friendsListIdx < m_friendsList.Length)
					OnSendAllTicketRequestPacket();
				else
				{
					//result success notice
					m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketComplete));
					m_friendListDialog.SetButtonsUsingFriendsList(true);
					DisableDimmer();
				}
			}
			else
			{
				// A failed result code stops the walk at the current index, shows the failure
				// notice and clears the lock and dimmer.
				m_uiScene.setNoticeLabel(1,UIStringDatas.GetStringData(UIStringDatas.StringData.SendTicketCompleteFailed));
				Util.EditorDebugModeLog("Send All Ticket Failed! : " + packet.Result);
				UnlockFriendInfo();
				DisableDimmer();
			}
		}
		
		void OnRandomFriendsRequestPacket()
		{
			RandomFriendsRequest(m_uiScene);
		}
		
		/// <summary>
		/// Static and takes the HUD scene to run the coroutine on, so it needs no instance. A
		/// success code replaces the random list with the server's entries, and any result code,
		/// success or not, then calls isSuccess with startIndex. A failure reported to the callback
		/// goes to RandomFriendRequestFailed instead, and isSuccess is not called.
		/// </summary>
		public static void RandomFriendsRequest(HUDScene uiScene,System.Action<int> isSuccess=null,int startIndex = 0)
		{
			Util.EditorDebugModeLog("Random Friend Refresh!");
			RandomFriendRequestPacket requestPacket = new RandomFriendRequestPacket();
			
			Action<RandomFriendConfirmPacket> SuccessAct = (receivePacket) =>
			{
				if( receivePacket.Result == ServerDefine.ResultCode.Success )
				{
					// Cleared before adding so the list holds only the newest set from the server.
					Engine.Engine.Instance.FriendsManager.Clear(FriendListType.RandomList);
					Engine.Engine.Instance.FriendsManager.AddList(FriendListType.RandomList,receivePacket.RandomFriendInfos);
				}
				else
				{
					Engine.Engine.Instance.UIContainer.CreateDialog(DialogBase.Styles.AlertStyle,
						UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
						UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
						UIStringDatas.GetStringData(UIStringDatas.StringData.RecommendFriendListRefreshFailed));
					Util.EditorDebugModeLog("Random Friend Request Failed! : " + receivePacket.Result);
				}
				if(isSuccess != null)
					isSuccess(startIndex);
			};
			
			PacketBoomerangForGameServer<RandomFriendRequestPacket, RandomFriendConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<RandomFriendRequestPacket, RandomFriendConfirmPacket>(requestPacket);
			
			uiScene.StartCoroutine(boomerang.Go(uiScene, SuccessAct, false, result => RandomFriendRequestFailed(result)));
		}
		
		/// <summary>
		/// Failure callback passed to Go by RandomFriendsRequest; it shows an engine notice with
		/// the refresh sub-info string.
		/// </summary>
		public static void RandomFriendRequestFailed(PacketBoomerangResult result)
		{
			Engine.Engine.Instance.CreateNotice(true,UIStringDatas.GetString(UIStringDatas.StringData.FriendsListRefreshSubInfo));
		}
		
		/// <summary>
		/// Each forwarding method passes the selected friend's IDs to the matching public delegate
		/// when one is set.
		/// </summary>
		void OnMoveFriendsVillageBoomerang(WarppedFriendInfo id)
		{
			if(RequestMoveFriendVillage != null)
				RequestMoveFriendVillage(id.m_info.UserID);
		}
		
		void OnAsyncBattleRequestBoomerang(WarppedFriendInfo id)
		{
			if(RequestAsyncBattle != null)
				RequestAsyncBattle(id.m_info.UserID,id.m_info.ClassID);
		}
		
		void OnCharacterInfoRequestBoomerang(WarppedFriendInfo id)
		{
			if(RequestCharacterInfo != null)
				RequestCharacterInfo(id.m_info.UserID,id.m_info.ClassID);
		}
		
		void OnVisitCampfireRequestBoomerang(WarppedFriendInfo id)
		{
			if(RequestVisitCampfire != null)
				RequestVisitCampfire(id.m_info.UserID);
		}

		/// <summary>
		/// The searched name is kept so the failure dialog can show it; it is cleared after every
		/// reply.
		/// </summary>
		void SendSearchUserPacket(string str)
		{
			m_searchTargetName = str;
			SearchUserNameRequestPacket serchPacket = new SearchUserNameRequestPacket();
			serchPacket.Name = m_searchTargetName;

			PacketBoomerangForGameServer<SearchUserNameRequestPacket, SearchUserNameConfirmPacket> boomerang
				= new PacketBoomerangForGameServer<SearchUserNameRequestPacket, SearchUserNameConfirmPacket>(serchPacket);
			
			m_uiScene.StartCoroutine(boomerang.Go(m_uiScene, receivePacket =>
				OnSearchUserConfirmReceived(receivePacket),true));
		}

		/// <summary>
		/// Found users replace the random list's contents and tab index 3 of the dialog is
		/// selected.
		/// </summary>
		void OnSearchUserConfirmReceived(SearchUserNameConfirmPacket packet)
		{
			if( packet.Success )
			{
				Engine.Engine.Instance.FriendsManager.Clear(FriendListType.RandomList);
				Engine.Engine.Instance.FriendsManager.AddList(FriendListType.RandomList,packet.ToFriendInfos);
				m_friendListDialog.tabContainer.selectedTabbuttonIndex = 3;
			}
			else
			{
				// The failure message puts the searched name, wrapped in markup tags, before the
				// localized failure string.
				Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFriendFailed),
				                                              UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				                                              "[00AA33]"+m_searchTargetName+"[-] " + UIStringDatas.GetStringData(UIStringDatas.StringData.InviteFailed));
			}
			m_searchTargetName = string.Empty;
		}
		
		/// <summary>
		/// Keeps a reference to the caller's wrapper, not a copy.
		/// </summary>
		void LockFriendInfo(WarppedFriendInfo id)
		{
			m_lockedUserID = id;
		}
		
		/// <summary>
		/// Replaces the lock with an empty wrapper rather than null, so m_lockedUserID itself is
		/// never null after this, though its m_info is.
		/// </summary>
		void UnlockFriendInfo()
		{
			m_lockedUserID = new WarppedFriendInfo();
		}
		
		bool LockFriend()
		{
			return (m_lockedUserID == new WarppedFriendInfo());
		}
		
		/// <summary>
		/// Failure callback for the accept and send-all requests; it only hides the dimmer.
		/// </summary>
		void OnFailPacketReceive(PacketBoomerangResult packet)
		{
			DisableDimmer();
		}
		
		/// <summary>
		/// Does nothing when the UI container has no dimmer.
		/// </summary>
		void DisableDimmer()
		{
			if(Engine.Engine.Instance.UIContainer.GetDimmer != null)
				Engine.Engine.Instance.UIContainer.GetDimmer.gameObject.SetActive(false);
		}

		/// <summary>
		/// Seconds left until the next midnight of game time. For example, at 18:00:00 the elapsed
		/// time is 64800 seconds, so the result is 86400 − 64800 = 21600; just after midnight it is
		/// close to 86400.
		/// </summary>
		int GetRemainSecond()
		{
			DateTime currentTime = Util.GetGameTimeSince();
			TimeSpan elapsedTime = currentTime - new DateTime(currentTime.Year,currentTime.Month,currentTime.Day);
			return REMAIN_SECOND - (int)elapsedTime.TotalSeconds;
		}
	}
}
