/*
 * Carries guild requests to the server and sends replies and server notices into GuildManager's
 * cached guild state. RunBoomerang starts the coroutine Go on the cached MonoBehaviour. Go waits
 * for the PacketBoomerangForGameServer round trip, then lets ProcessBoomerangPacket pick the
 * OnReceived overload by the reply's packet ID, then calls the caller's callback. Server notices
 * go through ProcessNotifyPacket, which passes its handler as a callback to UpdateVillageChannel.
 * The handlers rewrite _myGuildInfo and the player's displayed guild name and mark.
 */
using UnityEngine;
using System.Collections;
using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using ServerLibrary;
using ServerLibrary.Packets.GuildBattle;
using Assets.Script.Engine;

/// <summary>
/// 길드 매니저에서 처리해야하는 패킷들에 대한 라우터 역할
/// </summary>
public partial class GuildManager
{

	#region BoomerangPacket

	/// <summary>
	/// Returns at once; the reply comes later through Go, so callers must read the result in
	/// onReceive and not right after this call.
	/// </summary>
	private void RunBoomerang<TSend, TReceive>(TSend send, Action<bool, TSend, TReceive> onReceive) where TSend : AbstractRequestPacket, IPacket where TReceive : IPacket
	{
		cachedCoroutinePlayer.StartCoroutine(Go(send, onReceive));
	}

	private IEnumerator Go<TSend, TReceive>(TSend send, Action<bool, TSend, TReceive> onReceive) where TSend : AbstractRequestPacket, IPacket where TReceive : IPacket
	{
		var boo = new PacketBoomerangForGameServer<TSend, TReceive>(send, "ConnectionFail", "NoResponse", "Fail");
		var mono = cachedCoroutinePlayer;
		// Suspends Go until the boomerang coroutine ends, so Result and receivedPacket hold their
		// final values below.
		yield return mono.StartCoroutine(boo.Go(mono));

		// Any result other than Success counts as failure; the state handlers are skipped, but
		// onReceive is still called with false and whatever packet was received.
		var networkSuccess = boo.Result == PacketBoomerangResult.Success;

		// Runs before onReceive, so a callback already sees the cached guild state updated by the
		// reply.
		ProcessBoomerangPacket(networkSuccess, send, boo.receivedPacket);

		if (onReceive != null) {
			onReceive(networkSuccess, send, boo.receivedPacket);
		}
	}

	/// <summary>
	/// Picks the handler by the reply's ID alone; each cast assumes the sent packet is the matching
	/// request type. Replies with IDs not listed here only reach onReceive.
	/// </summary>
	private void ProcessBoomerangPacket(bool networkSuccess, IPacket sent, IPacket received)
	{
		if (received == null) return;

		switch (received.ID) {
			case PacketID.GuildInfoConfirm:
				if (networkSuccess) OnReceived((GuildInfoConfirmPacket)received);
				break;
			case PacketID.GuildJoinInfoConfirm:
				if (networkSuccess) OnReceived((GuildJoinInfoConfirmPacket)received);
				break;
			case PacketID.GuildJoinConfirm:
				if (networkSuccess) OnReceived((GuildJoinConfirmPacket)received);
				break;
			case PacketID.GuildJoinCancelConfirm:
				// The sent request is passed too because the reply alone does not give the handler
				// its key; here the cancelled GuildID comes from the request.
				if (networkSuccess) OnReceived((GuildJoinCancelRequestPacket)sent, (GuildJoinCancelConfirmPacket)received);
				break;
			case PacketID.GuildLeaveConfirm:
				if (networkSuccess) OnReceived((GuildLeaveConfirmPacket)received);
				break;
			case PacketID.GuildAttendConfirm:
				if (networkSuccess) OnReceived((GuildAttendConfirmPacket)received);
				break;
			case PacketID.GuildAttendRewardConfirm:
				if (networkSuccess) OnReceived((GuildAttendRewardConfirmPacket)received);
				break;
			case PacketID.GuildContributionRewardConfirm:
				if (networkSuccess) OnReceived((GuildContributionRewardConfirmPacket)received);
				break;
			case PacketID.GuildNoticeBoardConfirm:
				if (networkSuccess) OnReceived((GuildNoticeBoardConfirmPacket)received);
				break;
			case PacketID.GuildInsertNoticeBoardConfirm:
				if (networkSuccess) OnReceived((GuildInsertNoticeBoardRequestPacket)sent, (GuildInsertNoticeBoardConfirmPacket)received);
				break;
			case PacketID.GuildRandomConfirm:
				if (networkSuccess) OnReceived((GuildRandomConfirmPacket)received);
				break;
			case PacketID.GuildSearchConfirm:
				if (networkSuccess) OnReceived((GuildSearchConfirmPacket)received);
				break;
			case PacketID.GuildCreateConfirm:
				if (networkSuccess) OnReceived((GuildCreateRequestPacket)sent, (GuildCreateConfirmPacket)received);
				break;
			case PacketID.GuildAcceptConfirm:
				if (networkSuccess) OnReceived((GuildAcceptRequestPacket)sent, (GuildAcceptConfirmPacket)received);
				break;
			case PacketID.GuildAcceptCancelConfirm:
				if (networkSuccess) OnReceived((GuildAcceptCancelRequestPacket)sent, (GuildAcceptCancelConfirmPacket)received);
				break;
			case PacketID.GuildGradeChangeConfirm:
				if (networkSuccess) OnReceived((GuildGradeChangeRequestPacket)sent, (GuildGradeChangeConfirmPacket)received);
				break;
			case PacketID.GuildProveMethodChangeConfirm:
				if (networkSuccess) OnReceived((GuildProveMethodChangeRequestPacket)sent, (GuildProveMethodChangeConfirmPacket)received);
				break;
			case PacketID.GuildNameChangeConfirm:
				if (networkSuccess) OnReceived((GuildNameChangeRequestPacket)sent, (GuildNameChangeConfirmPacket)received);
				break;
			case PacketID.GuildEmblemChangeConfirm:
				if (networkSuccess) OnReceived((GuildEmblemChangeRequestPacket)sent, (GuildEmblemChangeConfirmPacket)received);
				break;
			case PacketID.GuildNotifyChangeConfirm:
				if (networkSuccess) OnReceived((GuildNotifyChangeRequestPacket)sent, (GuildNotifyChangeConfirmPacket)received);
				break;
			case PacketID.GuildRecommendChangeConfirm:
				if (networkSuccess) OnReceived((GuildRecommendChangeRequestPacket)sent, (GuildRecommendChangeConfirmPacket)received);
				break;
			case PacketID.GuildLeaderChangeConfirm:
				if (networkSuccess) OnReceived((GuildLeaderChangeRequestPacket)sent, (GuildLeaderChangeConfirmPacket)received);
				break;
			case PacketID.GuildForceLeaveConfirm:
				if (networkSuccess) OnReceived((GuildForceLeaveRequestPacket)sent, (GuildForceLeaveConfirmPacket)received);
				break;
			case PacketID.GuildRankingInfoConfirm:
				if (networkSuccess) OnReceived((GuildRankingInfoRequestPacket)sent, (GuildRankingInfoConfirmPacket)received);
				break;
		}
	}

	#endregion

	#region NotifyPacket

	/// <summary>
	/// 패킷을 받았을 때, 패킷의 종류에 따라 알맞는 함수를 호출한다.
	/// </summary>
	/// <param name="packet">서버로부터 수신한 패킷</param>
	public void ProcessNotifyPacket(IPacket packet)
	{
		// Packet IDs other than these two are ignored.
		switch (packet.ID) {
			case PacketID.GuildAcceptNotify:
				// The handler runs only when UpdateVillageChannel invokes this callback; the as
				// cast gives null if the packet is not a GuildAcceptNotifyPacket.
				Engine.Instance.ServerConnector.UpdateVillageChannel(() => NotifyGuildAccept(packet as GuildAcceptNotifyPacket));
				break;
			case PacketID.GuildForceLeaveNotify:
				Engine.Instance.ServerConnector.UpdateVillageChannel(() => NotifyGuildForceLeave());
				break;
		}
	}
	#endregion

	/// <summary>
	/// 길드 가입이 수락되었을 때 서버로부터 해당 패킷을 수신한다.
	/// </summary>
	/// <param name="packet">서버로부터 수신한 길드 가입 수락 알림 패킷</param>
	private void NotifyGuildAccept(GuildAcceptNotifyPacket packet)
	{
		// The ID is set first so that HasJoinedGuild below and the ID match in
		// OnReceived(GuildInfoConfirmPacket) both see the new guild.
		SetMyGuildId(packet.GuildID);
		_myGuildInfo.GuildName = packet.GuildName;

		// Only in Village or Camp scenes is the live Player object updated; elsewhere the name and
		// emblem are stored in PlayerInfo.
		if (Engine.Instance.SceneLogicType == SceneLogicType.Village || Engine.Instance.SceneLogicType == SceneLogicType.Camp) {
			Engine.Instance.Player.SetMyGuildName(packet.GuildName, string.Empty);
			Engine.Instance.Player.SetMyGuildMark(packet.GuildEmblemMiniInfo);
		}
        else
        {
			Engine.Instance.PlayerInfo.GuildName = packet.GuildName;
			Engine.Instance.PlayerInfo.GuildEmblemMiniInfo = packet.GuildEmblemMiniInfo;
		}

		// Asks for full guild info with isAttend false, so no attendance notice is shown and the
		// member list is reloaded for the new guild.
		if (Engine.Instance.GuildManager.HasJoinedGuild()) {
			Engine.Instance.GuildManager.SendGuildInfoRequestPacket(Engine.Instance.GuildManager.myGuildInfo.GuildID, false);
		}
	}

	/// <summary>
	/// 가입된 길드의 관리자로부터 해당 유저가 길드를 탈퇴처리되어 강제로 탈퇴할 때 서버로부터 해당 패킷을 수신한다.
	/// </summary>
	private void NotifyGuildForceLeave()
	{
		// Clears the guild and blocks joining or creating for GUILD_REJOIN_WAITING_SECONDS,
		// 60*60*24 = 86400 seconds from now.
		_myGuildInfo = MakeInvalidGuildInfo();
		SetReleaseTimeForJoiningGuild(GUILD_REJOIN_WAITING_SECONDS);

		Engine.Instance.PlayerInfo.GuildName = string.Empty;
		// All four fields are set to -1 to mark no emblem; setting every field lets the
		// uninitialised struct be used.
		GuildEmblemMiniInfo miniInfo;
		miniInfo.MainIndex = -1;
		miniInfo.MainColor = -1;
		miniInfo.BaseInnerColor = -1;
		miniInfo.BaseOutterColor = -1;
		Engine.Instance.PlayerInfo.GuildEmblemMiniInfo = miniInfo;

		// Player is checked for null here, unlike in NotifyGuildAccept, which uses Player in
		// Village or Camp scenes without a check.
		if (Engine.Instance.Player != null) {
			Engine.Instance.Player.SetMyGuildName(string.Empty, string.Empty);
			Engine.Instance.Player.SetMyGuildMark(miniInfo);
		}
	}
}
