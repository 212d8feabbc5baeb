/*
 * Claims a mission reward. It sends a request keyed by mission type and ID and runs the round trip
 * as a coroutine on the UIContainer. On a successful reply, Apply copies the reply into client
 * state, then shows positive gains as notices unless showReward is false. onSuccess runs last. A
 * failed reply changes nothing and skips onSuccess.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Claims a mission's reward from the server: the new money and mission states are taken over,
/// the gains are shown as reward notices (unless showReward is false) and onSuccess runs.
/// </summary>
public class MissionRewardAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	public void OnRequestToServer(MissionType missionType, int missionID, Action onSuccess = null, bool showReward = true)
	{
		var packet = new MissionRewardRequestPacket();
		packet.MissionInfoKey = new MissionInfoKey { MissionType = missionType, ID = new MissionTableID(missionID) };
		UIContainer host = Engine.Instance.UIContainer;
		var boomerang = new PacketBoomerangForGameServer<MissionRewardRequestPacket, MissionRewardConfirmPacket>(packet);
		// The coroutine runs on the UIContainer, so it lives as long as that object rather than
		// this action.
		host.StartCoroutine(boomerang.Go(host, received =>
		{
			if (!received.IsSuccess)
				return;
			// Apply comes first, so onSuccess sees the updated money, level and missions.
			Apply(received, showReward);
			if (onSuccess != null)
				onSuccess();
		}));
	}

	private static void Apply(MissionRewardConfirmPacket packet, bool showReward)
	{
		Engine engine = Engine.Instance;
		// Gold, gem and honor come back as totals and replace the local values.
		engine.InventoryManager.CurrentGold = packet.Gold;
		engine.InventoryManager.CurrentGem = packet.Gem;
		engine.InventoryManager.CurrentHonor = packet.HonorPoint;
		// Akkad is added, since only the gain arrives here.
		engine.InventoryManager.CurrentAkkad += packet.RewardAkkad;
		engine.RoyalRankExp = packet.RoyalRankExp;
		CreatureInfo me = engine.PlayerInfo;
		if (me != null)
		{
			me.Level = packet.Level;
			me.Exp = packet.Exp;
		}
		// Deletions go before updates, and MissionsUpdated is called once after both.
		if (packet.DeletedMissions != null)
			engine.MissionManager.DeleteSyncData(packet.DeletedMissions);
		if (packet.UpdatedMissions != null)
			engine.MissionManager.AppendOrRefreshSyncData(packet.UpdatedMissions);
		if (packet.MailBoxInfos != null && packet.MailBoxInfos.Length > 0)
			engine.MailBoxManager.Refresh(packet.MailBoxInfos);
		if (packet.NewlyEarnedSealedBooks != null && engine.Player != null)
		{
			foreach (int book in packet.NewlyEarnedSealedBooks)
				engine.Player.SealedBookNewerOpen(book);
		}
		engine.MissionManager.MissionsUpdated();

		if (!showReward)
			return;
		Notice(RewardType.Gold, packet.RewardGold.RawValue);
		Notice(RewardType.Gem, packet.RewardGem.RawValue);
		Notice(RewardType.Honor, packet.RewardHonorPoint);
		Notice(RewardType.RewardExp, packet.RewardExp.RawValue);
		Notice(RewardType.RewardRoyalRankExp, packet.RewardRoyalRankExp);
		Notice(RewardType.GuildGold, packet.RewardGuildGold);
		Notice(RewardType.GuildPoint, packet.RewardGuildPoint);
		Notice(RewardType.Akkad, packet.RewardAkkad);
		// The notice value is the number of mails. An empty array shows nothing, because Notice
		// skips values below 1.
		if (packet.MailBoxInfos != null)
			Notice(RewardType.RewardMailBox, packet.MailBoxInfos.Length);
	}

	private static void Notice(RewardType type, long value)
	{
		// Zero and negative values show nothing; for example, a RewardGem of 0 adds no gem notice.
		if (value > 0)
			Engine.Instance.UIContainer.CreateRewardNotice(new RewardInfo(type, value));
	}
}
