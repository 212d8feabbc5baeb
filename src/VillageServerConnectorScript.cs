/*
 * Connects the client to a village server in two steps. First, a request over the main network, or
 * a move request through the game server, returns an address, port, instant key and village ID.
 * AuthorizeVillageRequest then opens a new ClientNetwork with those values and sends an authorize
 * packet. A lock flag stops a second connect or village change from starting while one is running,
 * and each failure handler and the success path clear it through End. The current user state is
 * kept so it can be sent again after each successful authorization.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using System.Collections;
using UnityEngine;

public class VillageServerConnectorScript : MonoBehaviour
{
	/// <summary>
	/// Write-only. The stored callback runs once after the next successful village authorization
	/// and is then cleared.
	/// </summary>
	public Action ConnectVillageServerEvent
	{
		set
		{
			this.m_cbConnectVillageServerEvent = value;
		}
	}

	/// <summary>
	/// The observer is replaced on every call, even when the state is unchanged. The state packet
	/// and the saved village flag change only when the state actually differs. Other state values
	/// are sent but leave the saved flag alone.
	/// </summary>
	public void ChangeLogic(IVillageServerObserver observer, VillageUserState state)
	{
		this.m_observer = observer;
		if (this.m_state != state)
		{
			this.m_state = state;
			this.SendVillageChangeUserStatePacket();
			switch (state)
			{
			case VillageUserState.VILLAGE_NORMAL:
				LocalDataContainer.IsVillageState = true;
				LocalDataContainer.SaveData();
				break;
			case VillageUserState.CAMP:
				LocalDataContainer.IsVillageState = false;
				LocalDataContainer.SaveData();
				break;
			}
		}
	}

	private void SendVillageChangeUserStatePacket()
	{
		// Before any village connection exists, the state is only kept in m_state.
		// OnEnterVillageConfirm sends it once authorization succeeds.
		if (Engine.Instance.VillageNetwork == null)
		{
			return;
		}
		Engine.Instance.VillageNetwork.Send(new VillageChangeUserStatePacket(this.m_state), true);
	}

	/// <summary>
	/// With reconnect set, the call goes ahead only if an earlier attempt was made, so a reconnect
	/// before the first connect does nothing.
	/// </summary>
	public void TryConnectToVillageServer(bool reconnect = false)
	{
		if (this.m_lockVillageServerConnect)
		{
			return;
		}
		if (Engine.Instance.VillageNetworkIsAlive)
		{
			return;
		}
		if (reconnect && !this.m_connectingTried)
		{
			return;
		}
		this.m_connectingTried = true;
		// Cleared by End in OnVillageFail, OnFailAuthorizeVillage or OnEnterVillageConfirm. A
		// failure in the boomerang that reaches none of these leaves further connects and village
		// changes blocked.
		this.m_lockVillageServerConnect = true;
		base.StartCoroutine(this.ConnectToVillageServer());
	}

	private IEnumerator ConnectToVillageServer()
	{
		// Waits one frame at a time, with no timeout, until the main network is up, because the
		// village request is sent over it.
		while (!Engine.Instance.NetworkIsAlive)
		{
			yield return null;
		}
		VillageRequestPacket villageRequest = new VillageRequestPacket();
		PacketBoomerangForSocket<VillageRequestPacket, VillageConfirmPacket> boomerang = new PacketBoomerangForSocket<VillageRequestPacket, VillageConfirmPacket>(Engine.Instance.Network, villageRequest);
		base.StartCoroutine(boomerang.Go(new Action<VillageConfirmPacket>(this.OnVillageConfirm), true, new Action<PacketBoomerangResult, string>(this.OnVillageFail)));
		yield break;
	}

	private void OnVillageFail(PacketBoomerangResult result, string errorMsg)
	{
		this.End();
	}

	private void OnVillageConfirm(VillageConfirmPacket confirm)
	{
		this.AuthorizeVillageRequest(confirm.VillageIP, confirm.VillagePort, confirm.InstantKey, confirm.VillageID, false);
	}

	/// <summary>
	/// A changeVillage of -1 takes the same request path but authorizes without a success notice;
	/// any other value shows the notice. The village argument is not used.
	/// </summary>
	public void ChangeVillage(int changeVillage, IVillageServerObserver village = null)
	{
		if (this.m_lockVillageServerConnect)
		{
			return;
		}
		this.m_lockVillageServerConnect = true;
		VillageMoveRequestPacket villageMoveRequest = new VillageMoveRequestPacket(changeVillage);
		PacketBoomerangForGameServer<VillageMoveRequestPacket, VillageMoveConfirmPacket> boomerang = new PacketBoomerangForGameServer<VillageMoveRequestPacket, VillageMoveConfirmPacket>(villageMoveRequest);
		if (changeVillage == -1)
		{
			base.StartCoroutine(boomerang.Go(this, new Action<VillageMoveConfirmPacket>(this.OnVillageMoveConfirmNoNotice), false, new Action<PacketBoomerangResult>(this.OnVillageMoveError), true));
		}
		else
		{
			base.StartCoroutine(boomerang.Go(this, new Action<VillageMoveConfirmPacket>(this.OnVillageMoveConfirm), false, new Action<PacketBoomerangResult>(this.OnVillageMoveError), true));
		}
	}

	private void OnVillageMoveConfirm(VillageMoveConfirmPacket packet)
	{
		this.AuthorizeVillageRequest(packet.VillageIP, packet.VillagePort, packet.InstantKey, packet.VillageID, true);
	}

	/// <summary>
	/// Unlike ChangeVillage, this neither checks nor sets the lock. A failure still runs
	/// OnVillageMoveError, which clears the lock.
	/// </summary>
	public void RequestMoveFriendVillage(UserID friendUserID)
	{
		MoveFriendVillageRequestPacket moveFriendVillageRequest = new MoveFriendVillageRequestPacket(friendUserID);
		PacketBoomerangForGameServer<MoveFriendVillageRequestPacket, MoveFriendVillageConfirmPacket> boomerang = new PacketBoomerangForGameServer<MoveFriendVillageRequestPacket, MoveFriendVillageConfirmPacket>(moveFriendVillageRequest);
		base.StartCoroutine(boomerang.Go(this, new Action<MoveFriendVillageConfirmPacket>(this.OnMoveFriendVillageConfirm), false, new Action<PacketBoomerangResult>(this.OnVillageMoveError), true));
	}

	private void OnMoveFriendVillageConfirm(MoveFriendVillageConfirmPacket confirm)
	{
		this.AuthorizeVillageRequest(confirm.VillageIP, confirm.VillagePort, confirm.InstantKey, confirm.VillageID, true);
	}

	private void OnHistoryConfirm(VillageChatHistoryConfirmPacket confirm)
	{
		Engine.Instance.ChatManager.ProcessVillagePacket(confirm);
	}

	private void OnVillageMoveConfirmNoNotice(VillageMoveConfirmPacket packet)
	{
		this.AuthorizeVillageRequest(packet.VillageIP, packet.VillagePort, packet.InstantKey, packet.VillageID, false);
	}

	private void OnVillageMoveError(PacketBoomerangResult r)
	{
		this.End();
	}

	public void RequestVillageChatHistory(int villageID)
	{
		VillageChatHistoryRequestPacket villageChatHistoryRequest = new VillageChatHistoryRequestPacket(villageID);
		// Sends over the current VillageNetwork, so it depends on a village connection already
		// being set up. No failure callback is given.
		PacketBoomerangForSocket<VillageChatHistoryRequestPacket, VillageChatHistoryConfirmPacket> boomerang = new PacketBoomerangForSocket<VillageChatHistoryRequestPacket, VillageChatHistoryConfirmPacket>(Engine.Instance.VillageNetwork, villageChatHistoryRequest);
		base.StartCoroutine(boomerang.Go(delegate(VillageChatHistoryConfirmPacket p)
		{
			this.OnHistoryConfirm(p);
		}, false, null));
	}

	private void AuthorizeVillageRequest(string villageIP, ushort villagePort, long instantKey, int villageID, bool showSuccessNotice = true)
	{
		AuthorizeVillageRequestPacket authorizeVillageRequest = new AuthorizeVillageRequestPacket(Engine.Instance.UserID, instantKey, villageID, Engine.Instance.Player.Position, Engine.Instance.Player.RotationY);
		// Each authorization replaces VillageNetwork with a new connection before the authorize
		// packet is sent on it.
		Engine.Instance.VillageNetwork = new ClientNetwork(Engine.Instance.PacketPopLocker);
		Engine.Instance.VillageNetwork.Connect(villageIP, villagePort);
		PacketBoomerangForSocket<AuthorizeVillageRequestPacket, AuthorizeVillageConfirmPacket> boomerang = new PacketBoomerangForSocket<AuthorizeVillageRequestPacket, AuthorizeVillageConfirmPacket>(Engine.Instance.VillageNetwork, authorizeVillageRequest);
		base.StartCoroutine(boomerang.Go(delegate(AuthorizeVillageConfirmPacket p)
		{
			this.OnEnterVillageConfirm(p, villageID, showSuccessNotice);
		}, true, new Action<PacketBoomerangResult, string>(this.OnFailAuthorizeVillage)));
	}

	private void OnEnterVillageConfirm(AuthorizeVillageConfirmPacket confirm, int villageId, bool showNotice)
	{
		// The net ID and village ID are stored before the observer is notified, so the observer
		// can read them from Engine.
		Engine.Instance.VillageNetID = confirm.NetID;
		Engine.Instance.VillageID = villageId;
		if (this.m_observer != null)
		{
			this.m_observer.OnEnterVillageConfirm(confirm, villageId, showNotice);
		}
		Engine.Instance.VillageNetwork.Send(new VillageChangeUserStatePacket(this.m_state), true);
		// The lock is released before the callback runs, so the callback can start another connect
		// or village change.
		this.End();
		if (this.m_cbConnectVillageServerEvent != null)
		{
			this.m_cbConnectVillageServerEvent();
			this.m_cbConnectVillageServerEvent = null;
		}
	}

	private void OnFailAuthorizeVillage(PacketBoomerangResult obj, string errorMsg)
	{
		this.End();
	}

	private void End()
	{
		this.m_lockVillageServerConnect = false;
	}

	private bool m_lockVillageServerConnect;

	/// <summary>
	/// Set on the first attempt and never reset. From then on, TryConnectToVillageServer accepts
	/// reconnect calls.
	/// </summary>
	private bool m_connectingTried;

	private IVillageServerObserver m_observer;

	private VillageUserState m_state;

	private Action m_cbConnectVillageServerEvent;
}
