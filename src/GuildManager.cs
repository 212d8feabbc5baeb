using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using ServerLibrary;
using Assets.Script.Engine;
using Assets.Script;
using ServerLibrary.Packets.GuildBattle;


/// <summary>
/// 유저의 길드 정보를 관리한다.
/// 주로 패킷 통신을 통해 응답에 대한 처리를 한다.
/// </summary>
public partial class GuildManager
{
	#region Cache

	MonoBehaviour _cachedCoroutinePlayer;
	MonoBehaviour cachedCoroutinePlayer
	{
		get
		{
			// The first access searches the scene for a BaseLogicScript and keeps it; later calls
			// reuse that object until Unity destroys it, and then the search runs again.
			if (_cachedCoroutinePlayer == null) {
				_cachedCoroutinePlayer = MonoBehaviour.FindObjectOfType<BaseLogicScript>();
			}

			return _cachedCoroutinePlayer;
		}
	}

	#endregion

	#region Enum, Delegate

	/// <summary>
	/// 길드 정보 변경.
	/// </summary>
	public event Action<GuildInfo> ChangeMyGuildInfo;

	/// <summary>
	/// 길드 멤버 정보 변경.
	/// </summary>
	public event Action<GuildInfo, List<GuildMemberInfo>> ChangeMyGuildMemberInfo;
	#endregion

	#region Const

	/// <summary>
	/// 86400 seconds, one day, before the player may join or create a guild again after leaving or
	/// being removed.
	/// </summary>
	private const int GUILD_REJOIN_WAITING_SECONDS = 60 * 60 * 24;
	public const int REQUEST_RECOMMEND_GUILD_INTERVAL_SECONDS = 5;
	public const int REQUEST_JOINING_GUILD_INTERVAL_SECONDS = 7;

	#endregion

	#region Field

	/// <summary>
	/// -1 means no point value has been read yet for the current user from any member list.
	/// </summary>
	int m_currentGuildPoint = -1;

	public GuildID backupGuildBattleGuildID = GuildID.Invalid;
	#endregion

	#region Utility

	public static GuildInfo MakeInvalidGuildInfo()
	{
		return new GuildInfo { GuildID = GuildID.Invalid };
	}

	/// <summary>
	/// 길드 출석에 따른 출석 보상 인덱스를 구한다.
	/// </summary>
	/// <param name="count"> 길드에 출석한 사용자의 수 </param>
	/// <returns> 출석 보상 인덱스 </returns>
	public static int GetGuildRewardIndexByAttendedUserCount(int count)
	{
		var result = -1;

		// Later rows win, so the table is taken to be in ascending Min order. With Mins 0, 5, 10
		// and count 7 the result is 1. A count below every Min returns -1.
		for (var index = 0; index < GuildAttendRewardTable.Count(); index++) {
			var info = GuildAttendRewardTable.GetGuildAttendRewardInfo(index);
			if (info.Min > count) {
				continue;
			}

			result = index;
		}

		return result;
	}
	#endregion

	#region Member Variable

	/// <summary>
	/// Starts with an invalid ID, so HasJoinedGuild is false until a reply or a notice sets the
	/// guild.
	/// </summary>
	private GuildInfo _myGuildInfo = MakeInvalidGuildInfo();
	private readonly List<GuildMemberInfo> _myGuildMemberInfos = new List<GuildMemberInfo>();
	private readonly List<GuildNoticeBoardInfo> _myGuildBoardInfos = new List<GuildNoticeBoardInfo>();
	private readonly List<GuildAcceptInfo> _myGuildAcceptInfos = new List<GuildAcceptInfo>();
	private readonly List<GuildJoinInfo> _myJoiningGuilds = new List<GuildJoinInfo>();
	private readonly List<GuildRandomInfo> _randomGuildInfos = new List<GuildRandomInfo>();
	private DateTime _requestRecommendGuildReleaseTime = DateTime.MinValue;
	#endregion

	#region Getter
	/// <summary>
	/// 특정 유저가 가입한 길드 정보를 구한다.
	/// </summary>
	public GuildInfo myGuildInfo
	{
		get { return _myGuildInfo; }
	}

	/// <summary>
	/// 특정 유저가 가입한 길드의 멤버 정보를 구한다.
	/// </summary>
	public IList<GuildMemberInfo> myGuildMemberInfos
	{
		// Read-only wrappers stay in step with the lists as they change, but callers cannot add or
		// remove entries.
		get { return _myGuildMemberInfos.AsReadOnly(); }
	}

	/// <summary>
	/// 길드 게시판에 등록된 공지 정보를 구한다.
	/// </summary>
	public IList<GuildNoticeBoardInfo> myGuildBoardInfos
	{
		get { return _myGuildBoardInfos.AsReadOnly(); }
	}

	/// <summary>
	/// 특정 유저가 가입한 길드에 가입 신청한 멤버들의 정보를 구한다.
	/// </summary>  
	public IList<GuildAcceptInfo> myGuildAcceptInfos
	{
		get { return _myGuildAcceptInfos.AsReadOnly(); }
	}

	/// <summary>
	/// 특정 유저가 가입 중인 길드 정보를 구한다.
	/// </summary>
	public IList<GuildJoinInfo> myJoiningGuilds
	{
		get { return _myJoiningGuilds.AsReadOnly(); }
	}
 
	/// <summary>
	/// 랜덤 길드 리스트에 대한 정보를 구한다.
	/// </summary>    
	public IList<GuildRandomInfo> randomGuildInfos
	{
		get { return _randomGuildInfos.AsReadOnly(); }
	}

    /// <summary>
    /// 추천 길드 다음 요청 가능 시간
    /// </summary>
    public DateTime requestRecommendGuildReleaseTime
    {
        get { return _requestRecommendGuildReleaseTime; }
    }
        
	/// <summary>
	/// 길드 아이디를 설정한다.
	/// </summary>
	/// <param name="guildId">GuildId</param>
	public void SetMyGuildId(GuildID guildId)
	{
		// Only the ID changes; the name and other fields keep whatever values they had before.
		_myGuildInfo.GuildID = guildId;
	}

	public int MyGuildPoint
	{
		get { return m_currentGuildPoint; }
		private set { m_currentGuildPoint = value; }
	}
	#endregion

	#region Public Method

	/// <summary>
	/// 길드 정보를 구한다.
	/// 현재 유저가 특정 길드에 속해있어야 정상적으로 응답을 받는다.
	/// </summary>
	/// <param name="guildInfo">응답 받을 길드 정보</param>
	/// <returns>성공 또는 실패에 대한 진리 값</returns>
	public bool GetMyGuildInfo(out GuildInfo guildInfo)
	{
		guildInfo = _myGuildInfo;
		return guildInfo.IsValidGuildInfo();
	}

	public GuildMemberInfo GetMyGuildMemberInfo()
	{
		if (_myGuildMemberInfos == null) {
			return default(GuildMemberInfo);
		}

		for (int i = 0; i < _myGuildMemberInfos.Count; ++i) {
			if (_myGuildMemberInfos[i].UserID == Engine.Instance.UserID) {
				return _myGuildMemberInfos[i];
			}
		}

		return default(GuildMemberInfo);
	}

	/// <summary>
	/// Entries are added to the existing list, so callers clear it first to avoid duplicates.
	/// MyGuildPoint is left unchanged if the current user is not in the array.
	/// </summary>
	public void SetGuildMemberInfos(GuildMemberInfo[] info)
	{
		for (int i = 0; i < info.Length; ++i) {
			
			_myGuildMemberInfos.Add(info[i]);
			if (info[i].UserID == Engine.Instance.UserID) {
				MyGuildPoint = info[i].GuildPoint;
			}
		}
	}

	/// <summary>
	/// 특정 길드의 멤버 정보를 구한다.
	/// 현재 유저가 특정 길드에 속해있어야 정상적으로 응답을 받는다.
	/// </summary>
	/// <param name="memberInfos">특정 길드의 멤버 정보</param>
	/// <returns>멤버의 수</returns>
	public int GetMyGuildMembers(out List<GuildMemberInfo> memberInfos)
	{
		// This hands out the live backing list, not a copy, so a caller that changes it changes
		// this manager's state.
		memberInfos = _myGuildMemberInfos;
		return memberInfos.Count;
	}

	/// <summary>
	/// 특정 유저가 길드에 가입되어있는지 검사한다.
	/// </summary>
	/// <returns>성공 또는 실패에 대한 진리 값</returns>
	public bool HasJoinedGuild()
	{
		return _myGuildInfo.IsValidGuildInfo();
	}

	/// <summary>
	/// 특정 유저가 속한 길드에서 현재 유저가 속한 사용자 그룹의 권한을 구한다.
	/// </summary>
	/// <returns>현재 유저가 속한 사용자 그룹의 권한에 대한 정보</returns>
	public GuildGradeTable.GuildGradeInfo GetMyPrivilege()
	{
		GuildMemberInfo myGuildMemberInfo;
		if (FindMyGuildMemberInfo(out myGuildMemberInfo)) {
			return GuildGradeTable.GetGuildGradeInfo(myGuildMemberInfo.GuildMemberGrade);
		}

		// If the user is not found, or is not in a valid guild, the lowest-privilege grade is
		// used.
		return GuildGradeTable.GetGuildGradeInfo(GuildMemberGrade.Associate_Member);
	}

	/// <summary>
	/// 특정 유저가 속한 길드에서 지정한 유저의 멤버 정보를 찾는다.
	/// </summary>
	/// <param name="guildMemberInfo">검색하고자하는 유저 ID로부터 얻은 멤버 정보</param>
	/// <param name="userId">검색하고자하는 유저의 ID</param>
	/// <returns>멤버 정보를 찾았는지에 대해 전달하는 진리 값</returns>
	public bool FindMemberInMyGuild(out GuildMemberInfo guildMemberInfo, UserID userId)
	{
		// No match is returned while the guild is invalid, even if stale members remain in the
		// list.
		if (_myGuildInfo.IsValidGuildInfo()) {
			for (int i = 0; i < _myGuildMemberInfos.Count; ++i) {
				if (_myGuildMemberInfos[i].UserID != userId) {
					continue;
				}

				guildMemberInfo = _myGuildMemberInfos[i];
				return true;
			}
		}

		guildMemberInfo = new GuildMemberInfo();
		return false;
	}

	/// <summary>
	/// 특정 유저가 속한 길드에서 현재 실행중인 유저의 멤버 정보를 찾는다.
	/// </summary>
	/// <param name="myGuildMemberInfo">검색하고자하는 유저 ID로부터 얻은 멤버 정보</param>
	/// <returns>멤버 정보를 찾았는지에 대해 전달하는 진리 값</returns>
	public bool FindMyGuildMemberInfo(out GuildMemberInfo myGuildMemberInfo)
	{
		return FindMemberInMyGuild(out myGuildMemberInfo, Engine.Instance.UserID);
	}

	/// <summary>
	/// 지정한 유저의 기여도를 설정한다.
	/// </summary>
	/// <param name="value">기여도</param>
	public void UpdateMyGuildPoint(int value)
	{
		if (_myGuildMemberInfos == null) {
			return;
		}

		if (_myGuildMemberInfos.Count < 1) {
			return;
		}

		for (int i = 0; i < _myGuildMemberInfos.Count; ++i) {
			// GuildMemberInfo is copied out, changed and written back, which shows it is a value
			// type; changing the copy alone would not update the list.
			GuildMemberInfo info = _myGuildMemberInfos[i];
			if (info.UserID == Engine.Instance.UserID) {
				info.GuildPoint = value;
				_myGuildMemberInfos[i] = info;
				MyGuildPoint = value;
			}
		}
	}
	#endregion

	/// <summary>
	/// 길드 멤버 정보를 갱신한다.
	/// </summary>	
	/// <param name="guildMemberInfo">갱신할 유저 정보</param>
	public void OnChangeGuildMemeberInfo(GuildMemberInviteInfo guildMemberInfo)
	{
		for (int i = 0; i < _myGuildMemberInfos.Count; ++i) {
			GuildMemberInfo info = _myGuildMemberInfos[i];
			if (info.UserID == guildMemberInfo.UserID) {
				info.ConnectTime = guildMemberInfo.ConnectTime;
				info.CreatureName = guildMemberInfo.CreatureName;
				info.IsOnline = guildMemberInfo.IsOnline;
				info.Level = guildMemberInfo.Level;

				_myGuildMemberInfos[i] = info;
			}
		}
	}

	#region Packet Senders And Custom Receivers

	/// <summary>
	/// 길드 정보 패킷 요청을 보낸다.
	/// </summary>
	public void SendGuildInfoRequestPacket(GuildID guildId, bool isAttend, Action<bool, GuildInfoRequestPacket, GuildInfoConfirmPacket> onReceive = null)
	{
		var send = new GuildInfoRequestPacket
		{
			GuildID = guildId, IsAttend = isAttend
		};

		RunBoomerang(send, onReceive);
	}

	/// <summary>
	/// 길드 정보 패킷 응답을 받았을 때의 처리 방법을 재정의한다.
	/// </summary>
	private void OnReceived(GuildInfoConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        // Member and acceptance lists are replaced only for the guild the user belongs to; replies
        // about other guilds still get the attendance notice below.
        if (_myGuildInfo.GuildID == received.GuildInfo.GuildID)
        {
            _myGuildInfo = received.GuildInfo;

            _myGuildMemberInfos.Clear();
            SetGuildMemberInfos(received.GuildMemberInfos);               

            _myGuildAcceptInfos.Clear();
            // Inserting at 0 into a cleared list gives the reply's order.
            _myGuildAcceptInfos.InsertRange(0, received.GuildAcceptInfos);

            if (ChangeMyGuildInfo != null)
            {
                ChangeMyGuildInfo(_myGuildInfo);
            }
            if (ChangeMyGuildMemberInfo != null)
            {
                ChangeMyGuildMemberInfo(_myGuildInfo, _myGuildMemberInfos);
            }
        }

		if (received.IsAttend) {
			// The attendance notice depends only on the reply's flag, not on whether the guild
			// matched.
			Engine.Instance.UIContainer.CreateNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.GuildCheckAttendance), null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
		}
	}

	/// <summary>
	///     길드 출석 체크를 요청한다.
	///		참고, 길드 정보 요청을 보낼때 출석 체크를 지정할 수 있으므로 해당 메서드는 폐기한다.
	/// </summary>
	[Obsolete("길드 정보 요청 시, 출석 체크를 수행할 수 있다.")]
	public void SendGuildAttendRequestPacket(Action<bool, GuildAttendRequestPacket, GuildAttendConfirmPacket> onReceive = null)
	{
		var send = new GuildAttendRequestPacket();
		RunBoomerang(send, onReceive);
	}

	/// <summary>
	/// 출석 체크 응답을 받았을 때의 처리 방법을 재정의한다.
	/// </summary>
	private void OnReceived(GuildAttendConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		UserTicketInfo PVETicketInfo;
		PVETicketInfo = new UserTicketInfo();
		{
			var info = PVETicketInfo;
			info.UserTicketType = UserTicketType.PVE;
			info.TicketCount = received.TicketCount;
			info.RemainSec = received.TicketRemainTime;
			PVETicketInfo = info;
		}

		Engine.Instance.TicketManager.Set(PVETicketInfo.UserTicketType, PVETicketInfo);
	}

	/// <summary>
	/// 길드 출석 보상 체크를 요청한다.
	/// </summary>
	public void SendGuildAttendRewardRequestPacket(Action<bool, GuildAttendRewardRequestPacket, GuildAttendRewardConfirmPacket> onReceive = null)
	{
		var send = new GuildAttendRewardRequestPacket();
		RunBoomerang(send, onReceive);
	}

	/// <summary>
	/// 출석 보상 응답을 받았을 때의 처리 방법을 재정의한다.
	/// </summary>
	private void OnReceived(GuildAttendRewardConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		var userId = Engine.Instance.UserID;
		for (var index = 0; index < _myGuildMemberInfos.Count; index++) {
			if (_myGuildMemberInfos[index].UserID != userId) {
				continue;
			}

			var info = _myGuildMemberInfos[index];
			// Clearing this flag marks the attendance reward as claimed, so it can no longer be
			// claimed.
			info.IsAttendReward = false;
			_myGuildMemberInfos[index] = info;
			break;
		}

		Engine.Instance.MailBoxManager.Refresh(received.MailBoxInfos);
	}

	/// <summary>
	/// 길드 기여도 보상 체크를 요청한다.
	/// </summary>
	public void SendContributionRewardRequestPacket(Action<bool, GuildContributionRewardRequestPacket, GuildContributionRewardConfirmPacket> onReceive = null)
	{
		var send = new GuildContributionRewardRequestPacket();
		RunBoomerang(send, onReceive);
	}

	/// <summary>
	/// 기여도 보상 응답을 받았을 때의 처리 방법을 재정의한다.
	/// </summary>
	private void OnReceived(GuildContributionRewardConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		var userId = Engine.Instance.UserID;
		for (var index = 0; index < _myGuildMemberInfos.Count; index++) {
			if (_myGuildMemberInfos[index].UserID != userId) {
				continue;
			}

			var info = _myGuildMemberInfos[index];
			// This flag is set to true after a claim, the opposite sense of the attendance flag
			// above.
			info.IsContributionReward = true;
			_myGuildMemberInfos[index] = info;
			break;
		}

		Engine.Instance.MailBoxManager.Refresh(received.MailBoxInfos);
	}

	/// <summary>
	/// 길드 게시판
	/// </summary>
	public void SendGuildNoticeBoardRequestPacket(Action<bool, GuildNoticeBoardRequestPacket, GuildNoticeBoardConfirmPacket> onReceive = null)
	{
		RunBoomerang(new GuildNoticeBoardRequestPacket(), onReceive);
	}
	private void OnReceived(GuildNoticeBoardConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildBoardInfos.Clear();
		_myGuildBoardInfos.InsertRange(0, received.guildNoticeBoardInfos);
	}

	/// <summary>
	/// 길드 게시판, 게시물 등록
	/// </summary>
	public void SendGuildInsertNoticeBoardRequestPacket(string message, Action<bool, GuildInsertNoticeBoardRequestPacket, GuildInsertNoticeBoardConfirmPacket> onReceive = null)
	{
		var send = new GuildInsertNoticeBoardRequestPacket { Message = message };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildInsertNoticeBoardRequestPacket sent, GuildInsertNoticeBoardConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildBoardInfos.Clear();
		_myGuildBoardInfos.InsertRange(0, received.GuildNoticeBoardInfos);
	}

	/// <summary>
	/// 길드 가입 또는 길드 생성불가
	/// </summary>
	private DateTime _joiningGuildReleaseTime = DateTime.MinValue;
	public void SetReleaseTimeForJoiningGuild(int deltaSeconds)
	{
		_joiningGuildReleaseTime = DateTime.Now.AddSeconds(deltaSeconds);
	}
	public bool CheckJoinOrCreateGuildAvailableTime()
	{
		// Shows the remaining wait in a dialog and blocks the action until the cooldown time has
		// passed.
		if (DateTime.Now <= _joiningGuildReleaseTime) {
			var timeString = Util.MakeReadableDateTime(_joiningGuildReleaseTime - DateTime.Now);
			var message = UIStringDatas.GetString(UIStringDatas.StringData.GuildCantJoinForTimeAlert, timeString);
            Engine.Instance.UIContainer.CreateDialog(0, UIStringDatas.GetString(UIStringDatas.StringData.GuildDialogTitle), UIStringDatas.GetString(UIStringDatas.StringData.Confirm), message, null, null, 0, true);
		
			return false;
		}

		return true;
	}
    
    private DateTime _requestJoiningGuildReleaseTime = DateTime.MinValue;
    public void SendGuildJoinInfoRequestPacket(Action<bool, GuildJoinInfoRequestPacket, GuildJoinInfoConfirmPacket> onReceive = null)
	{
        // Within 7 seconds of the last successful fetch, the cached list is returned as a made-up
        // success, and no packet is sent and no state changes.
        if (DateTime.Now < _requestJoiningGuildReleaseTime) {            

            if (onReceive != null) {
                var confirm = new GuildJoinInfoConfirmPacket();
                confirm.GuildJoinInfos = _myJoiningGuilds.ToArray();
                onReceive(true, new GuildJoinInfoRequestPacket(), confirm);                
            }            

			return;
		}

		RunBoomerang(new GuildJoinInfoRequestPacket(), onReceive);
	}
	private void OnReceived(GuildJoinInfoConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        // The throttle is set only on success, so a failed fetch can be retried at once.
        _requestJoiningGuildReleaseTime = DateTime.Now.AddSeconds(REQUEST_JOINING_GUILD_INTERVAL_SECONDS);
		_myJoiningGuilds.Clear();
		_myJoiningGuilds.InsertRange(0, received.GuildJoinInfos);
	}

	public void CheckBeforeSendGuildJoinRequestPacket(GuildID guildId, GuildProveMethod guildProveMethod, string guildName, Action<bool, GuildJoinRequestPacket, GuildJoinConfirmPacket> onReceive = null)
	{
		if (guildId == GuildID.Invalid) {
			Util.EditorLogWarning("Invalid GuildID.");
			if ((onReceive != null)) {
				onReceive(false, null, null);
			}
			return;
		}

		if (CheckJoinOrCreateGuildAvailableTime() == false) {
			if ((onReceive != null)) {
				onReceive(false, null, null);
			}
			return;
		}

		// Blocks a second request to the same guild by checking the cached list, which may be up
		// to 7 seconds old.
		if (_myJoiningGuilds.Exists(guildJoinInfo => guildJoinInfo.GuildID == guildId)) {
            Engine.Instance.UIContainer.CreateDialog(0, UIStringDatas.GetString(UIStringDatas.StringData.GuildDialogTitle), UIStringDatas.GetString(UIStringDatas.StringData.Confirm), UIStringDatas.GetString(UIStringDatas.StringData.GuildAlreadyJoiningGuildAlert), null, null, 0, true);
			if (onReceive != null) {
				onReceive(false, null, null);
			}
			return;
		}

		// Joining an auto-approve guild takes effect at once, so the player must confirm first;
		// closing the dialog reports failure to the caller.
		if (guildProveMethod == GuildProveMethod.Auto) {
            var title = UIStringDatas.GetString(UIStringDatas.StringData.GuildDialogTitle);
            var btnConfirmText = UIStringDatas.GetString(UIStringDatas.StringData.Confirm);
            var message = UIStringDatas.GetString(UIStringDatas.StringData.GuildAskingJoiningAutoGuild, guildName);

            Engine.Instance.UIContainer.CreateDialog(0, title, btnConfirmText, message, () =>
            {
                SendGuildJoinRequestPacket(guildId, onReceive);
            }, () =>
            {
                if (onReceive != null) {
                    onReceive(false, null, null);
                }
            },
            0, true);
		}
		else {
			SendGuildJoinRequestPacket(guildId, onReceive);
		}
	}

	/// <summary>
	/// 길드 가입 신청 패킷을 보낸다.
	/// </summary>
	private void SendGuildJoinRequestPacket(GuildID guildId, Action<bool, GuildJoinRequestPacket, GuildJoinConfirmPacket> onReceive = null)
	{
		var send = new GuildJoinRequestPacket
		{
			GuildID = guildId
		};

		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildJoinConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		// For auto-approve the player is a member right away. For manual approval only the pending
		// request list is refreshed.
		if (received.GuildProveMethod == GuildProveMethod.Auto) {
			_myGuildInfo = received.GuildInfo;

			_myGuildMemberInfos.Clear();
			SetGuildMemberInfos(received.GuildMemberInfos);
		}
		else if (received.GuildProveMethod == GuildProveMethod.Manual) {
			_myJoiningGuilds.Clear();
			_myJoiningGuilds.InsertRange(0, received.GuildJoinInfo);
		}
	}

	/// <summary>
	/// 길드 가입 신청 취소 패킷을 보낸다.
	/// </summary>
	public void SendGuildJoinCancelRequestPacket(GuildID guildId, Action<bool, GuildJoinCancelRequestPacket, GuildJoinCancelConfirmPacket> onReceive = null)
	{
		var send = new GuildJoinCancelRequestPacket { GuildID = guildId };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildJoinCancelRequestPacket sent, GuildJoinCancelConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		// The request packet's GuildID tells which pending entry to drop, because the reply is not
		// used to find it.
		_myJoiningGuilds.RemoveAll(guildInfo => guildInfo.GuildID == sent.GuildID);
	}

	/// <summary>
	/// 길드 탈퇴 패킷을 보낸다.
	/// </summary>
	public void SendGuildLeaveRequestPacket(Action<bool, GuildLeaveRequestPacket, GuildLeaveConfirmPacket> onReceive = null)
	{
		RunBoomerang(new GuildLeaveRequestPacket(), onReceive);
	}
	private void OnReceived(GuildLeaveConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		// Member and board lists are not cleared here; their reads check the guild's validity
		// first.
		_myGuildInfo = MakeInvalidGuildInfo();
		SetReleaseTimeForJoiningGuild(GUILD_REJOIN_WAITING_SECONDS);
	}

	/// <summary>
	/// 길드 추천 패킷을 보낸다.
	/// </summary>
	public void SendGuildRandomRequestPacket(Action<bool, GuildRandomRequestPacket, GuildRandomConfirmPacket> onReceive = null)
	{
		RunBoomerang(new GuildRandomRequestPacket(), onReceive);
	}
	private void OnReceived(GuildRandomConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        // The 7 seconds written here are not REQUEST_RECOMMEND_GUILD_INTERVAL_SECONDS, which is 5.
        _requestRecommendGuildReleaseTime = DateTime.Now.AddSeconds(7);
		_randomGuildInfos.Clear();
		_randomGuildInfos.InsertRange(0, received.GuildRandomInfos);
	}

	/// <summary>
	/// 길드 검색 패킷을 보낸다.
	/// </summary>
	public void SendGuildSearchRequestPacket(string gulidName, Action<bool, GuildSearchRequestPacket, GuildSearchConfirmPacket> onReceive = null)
	{
		var send = new GuildSearchRequestPacket { GuildName = gulidName };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildSearchConfirmPacket received)
	{
	}

	public void CheckBeforeSendGuildCreateRequestPacket(string guildName, GuildProveMethod method, Action<bool, GuildCreateRequestPacket, GuildCreateConfirmPacket> onReceive = null)
	{
		if (CheckJoinOrCreateGuildAvailableTime() == false) {
			if ((onReceive != null)) {
				onReceive(false, null, null);
			}
			return;
		}

		SendGuildCreateRequestPacket(guildName, method, onReceive);
	}

	/// <summary>
	/// 길드 생성 패킷을 보낸다.
	/// </summary>
	private void SendGuildCreateRequestPacket(string guildName, GuildProveMethod method, Action<bool, GuildCreateRequestPacket, GuildCreateConfirmPacket> onReceive = null)
	{
		var send = new GuildCreateRequestPacket
		{
			GuildName = guildName,
			GuildProveMethod = method
		};

		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildCreateRequestPacket sent, GuildCreateConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildInfo = received.GuildInfo;
		_myGuildMemberInfos.Clear();
		SetGuildMemberInfos(received.GuildMemberInfos);

		Engine.Instance.InventoryManager.CurrentGold = received.Gold;
	}

	/// <summary>
	/// 길드 가입 신청 수락
	/// </summary>
	public void SendGuildAcceptRequestPacket(UserID userId, Action<bool, GuildAcceptRequestPacket, GuildAcceptConfirmPacket> onReceive = null)
	{
		var send = new GuildAcceptRequestPacket { UserID = userId };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildAcceptRequestPacket sent, GuildAcceptConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		// Only the accepted request is removed; the member list is replaced from the reply, which
		// now includes the new member.
		_myGuildAcceptInfos.RemoveAll(info => info.UserID == sent.UserID);
		_myGuildMemberInfos.Clear();
		SetGuildMemberInfos(received.GuildMemberInfos);
	}

	/// <summary>
	/// 길드 가입 신청 거절
	/// </summary>
	public void SendGuildAcceptCancelRequestPacket(UserID userId, Action<bool, GuildAcceptCancelRequestPacket, GuildAcceptCancelConfirmPacket> onReceive = null)
	{
		var send = new GuildAcceptCancelRequestPacket { UserID = userId };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildAcceptCancelRequestPacket sent, GuildAcceptCancelConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildAcceptInfos.RemoveAll(info => info.UserID == sent.UserID);
	}

	/// <summary>
	/// 길드 가입자 등급 변경
	/// </summary>
	public void SendGuildGradeChangeRequestPacket(UserID userId, GuildMemberGrade grade, Action<bool, GuildGradeChangeRequestPacket, GuildGradeChangeConfirmPacket> onReceive = null)
	{
		var send = new GuildGradeChangeRequestPacket
		{
			UserID = userId, GuildMemberGrade = grade
		};
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildGradeChangeRequestPacket sent, GuildGradeChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		for (int index = 0; index < _myGuildMemberInfos.Count; ++index) {
			if (_myGuildMemberInfos[index].UserID != sent.UserID) {
				continue;
			}
			GuildMemberInfo info = _myGuildMemberInfos[index];
			info.GuildMemberGrade = sent.GuildMemberGrade;
			_myGuildMemberInfos[index] = info;
		}
	}
    /// <summary>
	/// 관리자 위임
	/// </summary>
	public void SendGuildLeaderChangeRequestPacket(UserID userId, Action<bool, GuildLeaderChangeRequestPacket, GuildLeaderChangeConfirmPacket> onReceive = null)
	{
		var send = new GuildLeaderChangeRequestPacket { UserID = userId };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildLeaderChangeRequestPacket sent, GuildLeaderChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		// After the transfer the new leader becomes Master and the sender, taken to be the old
		// master, becomes Member; no other grades change.
		_myGuildInfo.LeaderUserID = sent.UserID;

		for (int i = 0; i < _myGuildMemberInfos.Count; ++i) {
			GuildMemberInfo info = _myGuildMemberInfos[i];

			if (info.UserID == _myGuildInfo.LeaderUserID) {
				info.GuildMemberGrade = GuildMemberGrade.Master;
				_myGuildMemberInfos[i] = info;
			}
			else if (info.UserID == Engine.Instance.UserID) {
				info.GuildMemberGrade = GuildMemberGrade.Member;
				_myGuildMemberInfos[i] = info;
			}
		}
	}

	/// <summary>
	/// 길드 가입의 방법을 변경한다.
	/// </summary>
	public void SendGuildProveMethodChangeRequestPacket(GuildProveMethod method, Action<bool, GuildProveMethodChangeRequestPacket, GuildProveMethodChangeConfirmPacket> onReceive = null)
	{
		var send = new GuildProveMethodChangeRequestPacket { GuildProveMethod = method };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildProveMethodChangeRequestPacket sent, GuildProveMethodChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildInfo.GuildProveMethod = sent.GuildProveMethod;
		// Changing the approval method drops all pending acceptance entries on the client.
		_myGuildAcceptInfos.Clear();
	}

	/// <summary>
	/// 길드의 이름을 변경한다.
	/// </summary>
	public void SendGuildNameChangeRequestPacket(string guildName, Action<bool, GuildNameChangeRequestPacket, GuildNameChangeConfirmPacket> onReceive = null)
	{
		var send = new GuildNameChangeRequestPacket { GuildName = guildName };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildNameChangeRequestPacket sent, GuildNameChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        _myGuildInfo.GuildName = sent.GuildName;

        Engine.Instance.InventoryManager.CurrentGem = received.Gem;
        Engine.Instance.Player.SetMyGuildName(_myGuildInfo.GuildName, string.Empty);
	}

	/// <summary>
	/// 길드의 문장을 변경한다.
	/// </summary>
	public void SendGuildFlagChangeRequestPacket(UserID userID, GuildEmblemInfo guildEmblem, Action<bool, GuildEmblemChangeRequestPacket, GuildEmblemChangeConfirmPacket> onReceive = null)
	{
		var send = new GuildEmblemChangeRequestPacket
		{
			UserID = userID, GuildEmblemInfo = guildEmblem
		};

		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildEmblemChangeRequestPacket sent, GuildEmblemChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        _myGuildInfo.GuildEmblem = sent.GuildEmblemInfo;
        // The emblem change costs guild gold, so the balance is taken from the reply; the emblem
        // itself comes from the request.
        _myGuildInfo.GuildGold = received.GuildGold;

		GuildEmblemMiniInfo miniInfo;
		miniInfo.MainIndex = _myGuildInfo.GuildEmblem.MainIndex;
		miniInfo.MainColor = _myGuildInfo.GuildEmblem.MainColor;
		miniInfo.BaseInnerColor = _myGuildInfo.GuildEmblem.BaseInnerColor;
		miniInfo.BaseOutterColor = _myGuildInfo.GuildEmblem.BaseOutterColor;
		Engine.Instance.Player.SetMyGuildMark(miniInfo);
	}
	
	/// <summary>
	/// Internal 공지을 변경한다.
	/// </summary>
	public void SendGuildNotifyChangeRequestPacket(string notification, Action<bool, GuildNotifyChangeRequestPacket, GuildNotifyChangeConfirmPacket> onReceive)
	{
		var send = new GuildNotifyChangeRequestPacket { Notify = notification };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildNotifyChangeRequestPacket sent, GuildNotifyChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        _myGuildInfo.GuildNotify = sent.Notify;
	}

	/// <summary>
	/// External 공지을 변경한다.
	/// </summary>
	public void SendGuildRecommendChangeRequestPacket(string recommendation, Action<bool, GuildRecommendChangeRequestPacket, GuildRecommendChangeConfirmPacket> onReceive)
	{
		var send = new GuildRecommendChangeRequestPacket { Recommend = recommendation };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildRecommendChangeRequestPacket sent, GuildRecommendChangeConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

        _myGuildInfo.GuildRecommend = sent.Recommend;
	}

	/// <summary>
	/// 지정한 멤버를 강제로 탈퇴시킨다.
	/// </summary>
	public void SendGuildForceLeaveRequestPacket(UserID userId, Action<bool, GuildForceLeaveRequestPacket, GuildForceLeaveConfirmPacket> onReceive = null)
	{
		var send = new GuildForceLeaveRequestPacket { UserID = userId };
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildForceLeaveRequestPacket sent, GuildForceLeaveConfirmPacket received)
	{
		if (received.IsSuccess == false) return;

		_myGuildMemberInfos.RemoveAll(info => info.UserID == sent.UserID);
	}

	/// <summary>
	/// 길드 미션 클리어를 확인한다. 미션 중에서 종류에 상관없이 하나라도 클리어했다면 true를 반환한다.
	/// </summary>
	/// <returns>성공 또는 실패에 대한 진리 값</returns>
	public bool IsGuildMissionClear()
	{
		// Slots 4, 5 and 6 of the time-limited tab are treated as guild missions; the array must
		// have at least 7 entries.
		var cleared = Engine.Instance.MissionManager.GetClearCountForTab(MissionType.MISSION_TYPE_TIME_LIMIT);

		if (cleared != null)
		{
			if (cleared[4] != 0 || cleared[5] != 0 || cleared[6] != 0)
			{
				return true;
			}
			else 
				return false;
		}

		return false;
	}

	/// <summary>
	/// 주간 길드 미션을 제외한 길드 미션 클리어를 확인한다. 미션 중에서 종류에 상관없이 하나라도 클리어했다면 true를 반환한다.
	/// </summary>
	/// <returns>성공 또는 실패에 대한 진리 값</returns>
	public bool IsGuildMissionClearNotWeekly()
	{
		var cleared = Engine.Instance.MissionManager.GetClearCountForTab(MissionType.MISSION_TYPE_TIME_LIMIT);

		if (cleared != null)
		{
			// Same as above without slot 6, which the summary calls the weekly guild mission.
			if (cleared[4] != 0 || cleared[5] != 0)
			{
				return true;
			}
			else 
				return false;
		}

		return false;
	}

	/// <summary>
	/// 길드 랭킹 정보를 요청한다.	
	/// </summary>
	public void SendGuildRankingInfoRequestPacket(Action<bool, GuildRankingInfoRequestPacket, GuildRankingInfoConfirmPacket> onReceive = null)
	{
		var send = new GuildRankingInfoRequestPacket();       
		RunBoomerang(send, onReceive);
	}
	private void OnReceived(GuildRankingInfoRequestPacket sent, GuildRankingInfoConfirmPacket received)
	{
		if (received.IsSuccess == false) return;
		Engine.Instance.ChallengeModeDataManager.SetGuildRankingInfoConfirmPacket(received);
	}
    #endregion

	/// <summary>
	/// 길드 전쟁 시간 표시
	/// </summary>
	DateTime m_dateTimeStart = new DateTime();
	DateTime m_dateTimeEnd = new DateTime();
	
	/// <summary>
	/// 길드 전쟁 시작 시간 표시
	/// </summary>	
	/// <returns>시작 시간을 ex) 11 : 00 형식의 문자열로 반환한다</returns>
	public string GetGuildBattleStartTimeString()
	{
		return string.Format("{0} : {1}", m_dateTimeStart.Hour.ToString("00"), m_dateTimeStart.Minute.ToString("00"));
	}

	/// <summary>
	/// 길드 전쟁 종료 시간 표시
	/// </summary>		
	public string GetGuildBattleEndTimeString()
	{
		return string.Format("{0} : {1}", m_dateTimeEnd.Hour.ToString("00"), m_dateTimeEnd.Minute.ToString("00"));
	}

	/// <summary>
	/// 현재 시간 체크하여 길드 전쟁 시간 반환
	/// </summary> 
	public DateTime GetGuildBattleNextStartTime()
	{		
		DateTime currentDate = Util.GetGameTimeSince();
		DateTime startTime = new DateTime();

		// Each string is parsed as a time of day on today's date. StartTime is expected in
		// ascending order with at least CheckTimeCount entries.
		string[] _startTimeInfo			= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).StartTime;
		string[] _endTimeInfo			= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).EndTime;
		int _checkStartEndTimeCount		= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).CheckTimeCount;

		// 24시간 체크하여 길드 시작 시간을 찾는다.
		bool bFind = false;
		for (int i = 0; i < _checkStartEndTimeCount; i++)
		{
			// This also sets the field the start-time string reads, so after a miss it holds the
			// last entry checked, not the next start that is returned.
			m_dateTimeStart = DateTime.Parse(_startTimeInfo[i]);

			if (currentDate < m_dateTimeStart)
			{
				startTime = m_dateTimeStart;

				bFind = true;
				break;
			}
		}

		// 당일 시간대
		if (bFind)
		{
			return startTime;
		}
		// 다음날 시간대
		else
		{
			// If every slot today has passed, the first slot is used one day later.
			startTime = DateTime.Parse(_startTimeInfo[0]);
			startTime = startTime.AddDays(1);

			return startTime;
		}
	}

	/// <summary>
	/// 길드 전쟁 사용시간 체크
	/// </summary>	
	/// <returns>현재 길드 전쟁 시간대인지 여부</returns>
	public bool OnGuildBattleTimeCheck()
	{
		DateTime currentDate = Util.GetGameTimeSince();
		string[] _startTimeInfo			= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).StartTime;
		string[] _endTimeInfo			= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).EndTime;
		int _checkStartEndTimeCount		= GuildBattleTimeTable.GetGuildBattleTimeInfo(GuildBattleTimeName.GuildBattle).CheckTimeCount;

		for (int i = 0; i < _checkStartEndTimeCount; i++)
		{
			m_dateTimeStart = DateTime.Parse(_startTimeInfo[i]);

			// 체크 시작 시간보다 현재 시간이 큰가?
			if (currentDate > m_dateTimeStart)
			{
				// The end field is only updated for windows whose start has passed, so the end
				// string shows the last window checked.
				m_dateTimeEnd = DateTime.Parse(_endTimeInfo[i]);

				// 체크 끝나는 시간이 현재 시간보다 큰가?
				if (currentDate <= m_dateTimeEnd)
				{
					return true;
				}
			}
		}		

		return false;
	}

	public void GuildNotifyUpdateGuildInfo(IPacket _packet)
	{
		Engine.Instance.UIContainer.RefreshGuildInfoDialog(_myGuildInfo.GuildID, 0);
	}
}
