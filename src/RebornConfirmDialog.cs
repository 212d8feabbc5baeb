using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Asks before a rebirth: the confirm asks the game server to make the character a guardian
/// (GuardianRebornRequest); once the server has, its new level is taken over and
/// m_rebornComplete runs.
/// </summary>
public class RebornConfirmDialog : DialogComponent
{
	public UIButton m_confirmButton;

	public Action m_rebornComplete;

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			PacketBoomerangForGameServer<GuardianRebornRequestPacket, GuardianRebornConfirmPacket> boomerang =
				new PacketBoomerangForGameServer<GuardianRebornRequestPacket, GuardianRebornConfirmPacket>(new GuardianRebornRequestPacket());
			UIContainer host = Engine.Instance.UIContainer;
			host.StartCoroutine(boomerang.Go(host, confirm =>
			{
				// The level before, from which the level-up notice counts the levels gained.
				Engine.Instance.PlayerOldLevel = Engine.Instance.PlayerInfo.Level;
				ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
				Engine.Instance.Player.Stat.DecideLevelAndExp(Engine.Instance.PlayerInfo.Level, Engine.Instance.PlayerInfo.Exp);
				if (m_rebornComplete != null)
				{
					m_rebornComplete();
				}
			}));
		}
		fadeOutEffect(0f);
	}
}
