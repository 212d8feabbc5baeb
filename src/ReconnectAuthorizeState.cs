using System;
using System.Collections;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// The last step of a reconnect: signs in again on the rebuilt connection with the login's user
/// and key. On success the connection becomes the engine's game-server network and the
/// reconnect ends (KeepGoing); a refused or failed sign-in starts the network over.
/// </summary>
internal class ReconnectAuthorizeState : IReconnectState
{
	private readonly ServerConnectorScript m_owner;
	private readonly LoginConfirmPacket m_loginConfirmPacket;
	private readonly ClientNetwork m_network;
	private IReconnectState m_nextState;

	public ReconnectAuthorizeState(ServerConnectorScript owner, LoginConfirmPacket loginConfirmPacket, ClientNetwork network)
	{
		m_owner = owner;
		m_loginConfirmPacket = loginConfirmPacket;
		m_network = network;
	}

	public IEnumerator Process(Action<ProgressResult> resultCallback)
	{
		ReconnectAuthorizeRequestPacket request = new ReconnectAuthorizeRequestPacket();
		request.UserID = m_loginConfirmPacket.UserID;
		request.InstantKey = m_loginConfirmPacket.InstantKey;
		request.TutorialSequence = Engine.Instance.TutorialGuideManager.TutorialIndex;

		bool success = false;
		PacketBoomerangForSocket<ReconnectAuthorizeRequestPacket, ReconnectAuthorizeConfirmPacket> boomerang =
			new PacketBoomerangForSocket<ReconnectAuthorizeRequestPacket, ReconnectAuthorizeConfirmPacket>(m_network, request);
		yield return m_owner.StartCoroutine(boomerang.Go(confirm => success = confirm.Success, false, null));

		if (success)
		{
			Engine.Instance.Network = m_network;
			m_nextState = null;
			if (resultCallback != null)
			{
				resultCallback(ProgressResult.KeepGoing);
			}
		}
		else
		{
			m_network.Close();
			m_nextState = new CreateNetworkState(m_owner, m_loginConfirmPacket);
		}
	}

	public IReconnectState GetNextState()
	{
		return m_nextState;
	}
}
