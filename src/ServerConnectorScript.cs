/*
 * Persistent component that logs in to the login server, then authorizes on the game server the
 * login reply names, keeps the game and village connections alive each frame, and recovers from
 * lost or forced disconnects. Connect runs ConnectToLoginServer and then ConnectToGameServer in
 * one coroutine. The login confirm packet kept between them supplies the game-server address, user
 * and instance key, and reconnects reuse it. Update drains system packets, sends keep-alive and
 * battle pings, and starts ReconnectGameServer when the game network dies; m_reconnectLock makes
 * later callers wait for the running attempt. Failures end in LoadSceneBooting.
 */
using System.Collections;
using UnityEngine;
using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.LoginServer;
using ServerLibrary;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Service;
using Assets.Script.SocialPlatform;
using PlatformID = ServerLibrary.Packets.PlatformID;
using Version = ServerLibrary.Packets.Version;

public class ServerConnectorScript : MonoBehaviour
{
    /// <summary>
    /// Keep-alive period, counted down by Engine.Instance.DeltaTime for both the game and village
    /// connections.
    /// </summary>
    private const float DefaultAlivePacketInterval = 100f;

    /// <summary>
    /// Must carry a DataVersion component; its Version is sent in the login request.
    /// </summary>
    public GameObject m_dataVersionObject;
    private int m_dataVersion = 0;
    private string m_serverURL;
    private int m_serverPort;
    /// <summary>
    /// Set only by a successful login reply; supplies the game-server address and credentials for
    /// the authorize step and for every reconnect.
    /// </summary>
    private LoginConfirmPacket m_loginConfirmPacket;

    public LoginServerConnectState ConnectState { get; private set; }
    public enum LoginServerConnectState { NotConnected, Processing, Fail, Connected, }

    public VillageServerConnectorScript VillageServerConnector { get; private set; }

    void Awake()
    {
        // The object survives scene loads, so its connections, coroutines and reconnect lock
        // outlive scene changes.
        DontDestroyOnLoad(gameObject);

        m_dataVersion = m_dataVersionObject.GetComponent<DataVersion>().Version;
        ConnectState = LoginServerConnectState.NotConnected;

        // The village connector lives on the same persistent object.
        VillageServerConnector = gameObject.AddComponent<VillageServerConnectorScript>();
    }

    /// <summary>
    /// Must be called before Connect or KnightageNameCheck, because the login-server address comes
    /// from here.
    /// </summary>
    public void Init(string serverURL, int serverPort)
    {
        m_serverURL = serverURL;
        m_serverPort = serverPort;
    }

    public void Connect(Action onConnected, Action<LoginConfirmPacket.ResultType> onLoginConfirm)
    {
        // A second Connect while one is processing is ignored, and its callbacks are never called.
        if (ConnectState == LoginServerConnectState.Processing)
            return;

        ConnectState = LoginServerConnectState.Processing;
        // Cleared so the game-server step cannot use a reply from an earlier login.
        m_loginConfirmPacket = null;

        StartCoroutine(ConnectCoroutine(onConnected, onLoginConfirm));
    }

    /// <summary>
    /// True while ReconnectToGameServer runs. It is cleared at the end of that coroutine, and also
    /// by LoadSceneBooting, which stops coroutines before that end can run.
    /// </summary>
    bool m_reconnectLock = false;
    /// <summary>
    /// Last result reported during a reconnect, handed to callers that waited on the lock.
    /// </summary>
    ProgressResult m_reconnectResult;

    float m_alivePacketTime;
    /// <summary>
    /// Starts at zero, so the first battle ping goes out on the first frame of network play.
    /// </summary>
    float m_multiBattlePacketTime;

	/// <summary>
	/// Opens its own short-lived login-server connection, sends a name-check request and passes the
	/// reply's MessageIndex to onResult. The connection is never stored on the engine. No onFail is
	/// given, so a failure only shows as the waiting dialog's closing text.
	/// </summary>
	public IEnumerator KnightageNameCheck(string name, Action<int> onResult)
	{
		if (m_serverURL == string.Empty)
			yield break;

		ClientNetwork network = new ClientNetwork(Assets.Script.Engine.Engine.Instance.PacketPopLocker);

		Util.EditorDebugModeLog("Connecting to login server : " + m_serverURL + ":" + m_serverPort);

		try{
			// A connect exception shows a notice whose confirm closes networks and returns to the
			// booting scene.
			network.Connect(m_serverURL, (ushort)m_serverPort);
		}catch{
			Assets.Script.Engine.Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
			Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.DoNotConnectNetworkPleaseCheckNetworkState),ForceDisconnectNoDelay);
			yield break;
		}

		// On a cipher timeout WaitCipherReady has already set ConnectState to Fail and started the
		// booting-scene notice, so the method only stops here.
		yield return StartCoroutine(WaitCipherReady(network));
		if (network.Cipher.IsReady() == false)
			yield break;

		ServerLibrary.Packets.LoginServer.NewUserNameCheckRequestPacket packet = new ServerLibrary.Packets.LoginServer.NewUserNameCheckRequestPacket(name);

		PacketBoomerangForSocket<ServerLibrary.Packets.LoginServer.NewUserNameCheckRequestPacket, ServerLibrary.Packets.LoginServer.NewUserNameCheckConfirmPacket> boomerang =
		new PacketBoomerangForSocket<ServerLibrary.Packets.LoginServer.NewUserNameCheckRequestPacket, ServerLibrary.Packets.LoginServer.NewUserNameCheckConfirmPacket>(network, packet,
		UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerConnection), UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerConfirm), UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerAuthorize));
		yield return StartCoroutine(boomerang.Go
		(
			delegate (NewUserNameCheckConfirmPacket p)
			{
				onResult(p.MessageIndex);
			}
		, true, null)
		);
	}

    /// <summary>
    /// The game-server step always runs and returns by itself when login failed or produced no
    /// confirm packet.
    /// </summary>
    private IEnumerator ConnectCoroutine(Action onConnected, Action<LoginConfirmPacket.ResultType> onLoginConfirm)
    {
        yield return StartCoroutine(ConnectToLoginServer(onLoginConfirm));
        yield return StartCoroutine(ConnectToGameServer(onConnected));
    }

    /// <summary>
    /// Up to ten waits of 0.5 s, about 5 s, checking after each wait. Callers test IsReady again
    /// afterwards, because this coroutine returns no result.
    /// </summary>
    private IEnumerator WaitCipherReady(ClientNetwork network)
    {
        if (network.Cipher.IsReady() == false)
        {
            int retryCount = 0;
            while (retryCount++ < 10)
            {
                yield return new WaitForSeconds(0.5f);

                if (network.Cipher.IsReady())
                    break;
            }

            if (network.Cipher.IsReady() == false)
            {
                string errorMsg = UIStringDatas.GetStringData(UIStringDatas.StringData.CipherCheckError);

                ConnectState = LoginServerConnectState.Fail;
                // Started and not awaited: it shows the notice and then runs until
                // LoadSceneBooting stops all coroutines.
                StartCoroutine(QueryAndGotoBootingScene(errorMsg));
            }
        }
    }

    /// <summary>
    /// Any platform other than Android and iPhone, the editor included, maps to WINDOWS;
    /// GetMarketID follows the same split.
    /// </summary>
    private OSID GetOsID()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return OSID.ANDROID;
            case RuntimePlatform.IPhonePlayer:
                return OSID.IOS;
            case RuntimePlatform.WindowsPlayer:
            default:
                return OSID.WINDOWS;
        }
    }

    private MarketID GetMarketID()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return MarketID.GOOGLE_STORE;
            case RuntimePlatform.IPhonePlayer:
                return MarketID.APPLE_STORE;
            case RuntimePlatform.WindowsPlayer:
            default:
                return MarketID.APP_FREE;
        }
    }

    /// <summary>
    /// Guest mode wins over any social platform; with no valid social platform ID the result is PC.
    /// </summary>
    private PlatformID GetPlatformID()
    {
        if (Engine.GuestLoginMode)
            return PlatformID.GUEST;
        if (SocialPlatform.Instance.GetPlatformId() != PlatformID.INVALID_PLATFORM_ID)
            return SocialPlatform.Instance.GetPlatformId();
        return PlatformID.PC;
    }


    private IEnumerator ConnectToLoginServer(Action<LoginConfirmPacket.ResultType> onLoginConfirm)
    {
        if (m_serverURL == string.Empty)
        {
            ConnectState = LoginServerConnectState.Fail;
            yield break;
        }

        ClientNetwork network = new ClientNetwork(Assets.Script.Engine.Engine.Instance.PacketPopLocker);

        Util.EditorDebugModeLog("Connecting to login server : " + m_serverURL + ":" + m_serverPort);

		try{
			network.Connect(m_serverURL, (ushort)m_serverPort);
		}catch{
			Assets.Script.Engine.Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
			Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.DoNotConnectNetworkPleaseCheckNetworkState),ForceDisconnectNoDelay);

			ConnectState = LoginServerConnectState.Fail;
			yield break;
		}

        yield return StartCoroutine(WaitCipherReady(network));
        if (network.Cipher.IsReady() == false)
            yield break;

        // Captured before the request; the reply callback uses this copy to decide whether to save
        // a guest token.
        bool IsGuestMode = Engine.GuestLoginMode;
        OSID osID = GetOsID();
        MarketID marketID = GetMarketID();

        AccountInfo accountInfo = new AccountInfo(GetPlatformID(), AccountType.DEFAULT, InviteType.JoinNormal, UIStringDatas.GetStringData(UIStringDatas.StringData.InviteUserNone),
            (AlarmInfo)Options.SmsAlarm, (AlarmInfo)Options.PushAlarm, osID, Engine.PushToken, DeviceInfos.GetPhoneNumber(), osID, marketID, CountryID.KOREA, LanguageID.KOREAN, 
            SystemInfo.deviceModel, SystemInfo.operatingSystem, AnalyticsSingleton.Instance.GetAdvertisingId());

        if (GetPlatformID() == PlatformID.TAIWAN_MYPLAY)
        {
            accountInfo.GID = SocialPlatform.Instance.GetPlatformUserId(PlatformID.TAIWAN_MYPLAY);
        }
        else
        {
            accountInfo.GID = "";
        }
        
        Util.DevLogFormat("ConnectToLoginServer : {0} / {1}", accountInfo.PlatformID, accountInfo.GID);

        // A guest login sends the stored guest token, which the reply's PlatformUserID replaces
        // below.
        LoginRequestPacket sendPacket = new LoginRequestPacket(Engine.Instance.UserName,
            IsGuestMode ? LocalDataContainer.GuestLoginTokenValue : Engine.AccessToken,
            accountInfo,
            new Version(m_dataVersion));

        PacketBoomerangForSocket<LoginRequestPacket, LoginConfirmPacket> boomerang =
            new PacketBoomerangForSocket<LoginRequestPacket, LoginConfirmPacket>(network, sendPacket,
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerConnection),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerConfirm),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorLoginServerAuthorize) );
        yield return StartCoroutine(boomerang.Go
        (
            delegate(LoginConfirmPacket p)
            {
                // A non-OK result is reported through onLoginConfirm and leaves
                // m_loginConfirmPacket null, so the game-server step stops.
                if (p.Result != LoginConfirmPacket.ResultType.OK)
                {
                    ConnectState = LoginServerConnectState.Fail;

                    if (onLoginConfirm != null)
                        onLoginConfirm(p.Result);

                    return;
                }
                
                m_loginConfirmPacket = p;
                Engine.Instance.UserID = p.UserID;
                Engine.Instance.UserName = p.UserName;
                Engine.LoginedAccount = p.PlatformTypeList;

                OneSignal.SendTag("UserID", Engine.Instance.UserID.m_id.ToString());

                // With IOSReviewSetting on, Engine.ServerType keeps its current value.
                if (!Config.IOSReviewSetting)
                {
                    Engine.ServerType = p.ServerType;
                }

                // Saves the server-issued PlatformUserID as the guest token for the next guest
                // login.
                if (IsGuestMode)
                {
                    Util.DevLog("p.PlatformUserID received");
                    LocalDataContainer.IsGuestLoggedIn = true;
                    LocalDataContainer.GuestLoginTokenValue = p.PlatformUserID;
                    LocalDataContainer.SaveData();
                }
                if (onLoginConfirm != null)
                    onLoginConfirm(m_loginConfirmPacket.Result);
            }
        , true, 
        delegate(PacketBoomerangResult r, string errorMsg)
        {
            // Boomerang failures (no connection, no response, or a reply whose success flag is
            // false) mark Fail and show errorMsg before returning to the booting scene.
            ConnectState = LoginServerConnectState.Fail;
            StartCoroutine(QueryAndGotoBootingScene(errorMsg));
        }));
    }

    private IEnumerator ConnectToGameServer(Action onConnected)
    {
        // Skips when the login step failed.
        if (ConnectState == LoginServerConnectState.Fail)
            yield break;

        if (m_loginConfirmPacket == null)
        {
            ConnectState = LoginServerConnectState.Fail;
            yield break;
        }

        // A separate ClientNetwork that becomes Engine.Instance.Network only after authorize
        // succeeds.
        ClientNetwork network = new ClientNetwork(Assets.Script.Engine.Engine.Instance.PacketPopLocker);

        Util.EditorDebugModeLog("Connecting to game server : " + m_loginConfirmPacket.GameServerIP + ":" + m_loginConfirmPacket.GameServerPort);

		try{
			network.Connect(m_loginConfirmPacket.GameServerIP, m_loginConfirmPacket.GameServerPort);
		}catch{
			Assets.Script.Engine.Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
			Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.DoNotConnectNetworkPleaseCheckNetworkState),ForceDisconnectNoDelay);
			
			ConnectState = LoginServerConnectState.Fail;
			yield break;
		}

        yield return StartCoroutine(WaitCipherReady(network));
        if (network.Cipher.IsReady() == false)
            yield break;

        AuthorizeRequestPacket sendPacket = new AuthorizeRequestPacket();
        sendPacket.UserID = m_loginConfirmPacket.UserID;
        sendPacket.InstanceKey = m_loginConfirmPacket.InstantKey;
        sendPacket.XignCodeCookie = GetXignCodeCookie(m_loginConfirmPacket.XignCodeSeed);

        PacketBoomerangForSocket<AuthorizeRequestPacket, AuthorizeConfirmPacket> boomerang = 
            new PacketBoomerangForSocket<AuthorizeRequestPacket, AuthorizeConfirmPacket>(network, sendPacket, 
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorGameServerConnection),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorGameServerConfirm),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ErrorGameServerAuthorize) );
        yield return StartCoroutine(boomerang.Go
        (
            delegate(AuthorizeConfirmPacket p)
            {
                // Engine state is filled from the reply before the network is published and
                // onConnected runs.
                OnAuthrizeReceived(p);

                ConnectState = LoginServerConnectState.Connected;
                Engine.Instance.Network = network;
                // Resets the countdown so the first IamAlive goes out one full interval after
                // connecting.
                m_alivePacketTime = DefaultAlivePacketInterval;

                if (onConnected != null)
                    onConnected();
            }
        , true, 
        delegate(PacketBoomerangResult r, string errorMsg)
        {
            ConnectState = LoginServerConnectState.Fail;
            StartCoroutine(QueryAndGotoBootingScene(errorMsg));
        }));
    }

    private string GetXignCodeCookie(string seed)
    {
        return string.Empty;
    }

    /// <summary>
    /// Closes both networks first, which also sets Engine.Instance.Network to null and keeps
    /// ProcessNetwork from starting another reconnect. Without a login confirm packet it reports
    /// Abort, when a callback is given, and returns to the booting scene. Otherwise it runs the
    /// reconnect states from CreateNetworkState until one has no successor.
    /// </summary>
    private IEnumerator ReconnectToGameServer(Action<ProgressResult> resultCallback)
    {
        m_reconnectLock = true;
        CloseNetwork();
        if (m_loginConfirmPacket == null)
        {
            if (resultCallback != null)
            {
                m_reconnectResult = ProgressResult.Abort;
                resultCallback(ProgressResult.Abort);
            }
            ForceDisconnectNoDelay();
        }
        else
        {
            IReconnectState state = new CreateNetworkState(this, m_loginConfirmPacket);
            while (true)
            {
                yield return StartCoroutine(state.Process(
                    delegate(ProgressResult result)
                    {
                        // Stored so that callers waiting in WaitReconnect get the same result.
                        m_reconnectResult = result;
                        if (resultCallback != null)
                            resultCallback(result);
                    }
                ));
                
                state = state.GetNextState();
                if (state == null)
                    break;
            }
        }

        m_reconnectLock = false;
    }

	/// <summary>
	/// Waits frame by frame for the running reconnect to finish, then reports m_reconnectResult,
	/// the last result stored by any reconnect.
	/// </summary>
	IEnumerator WaitReconnect(Action<ProgressResult> resultCallback)
    {
        while (m_reconnectLock)
        {
            yield return null;
        }

        if (resultCallback != null)
            resultCallback(m_reconnectResult);
    }

    /// <summary>
    /// Replaces client state with the authorize snapshot. Mail and friend lists are cleared before
    /// refilling, so a repeated authorize does not stack entries. The three reborn guide flags are
    /// reset, and DispatchManager.ConfirmAuthorize runs last, after everything else is in place.
    /// </summary>
    void OnAuthrizeReceived(AuthorizeConfirmPacket receivedPacket)
    {
        Engine.Instance.SetPlayerInfos(receivedPacket.CreatureInfos);
        Engine.Instance.PCClassID = receivedPacket.ClassID;
        Engine.Instance.BattleTagSubClassId = LocalDataContainer.GetSubClassID(receivedPacket.ClassID);

        Engine.Instance.InventoryManager.CurrentGold = receivedPacket.Gold;
        Engine.Instance.InventoryManager.CurrentGem = receivedPacket.Gem;
        Engine.Instance.InventoryManager.CurrentHonor = receivedPacket.HonorPoint;

        Engine.Instance.GuildManager.SetMyGuildId(receivedPacket.GuildID);

        // The guild rejoin wait is set only for a player with no guild and a nonzero remaining
        // time.
        if (receivedPacket.GuildID == GuildID.Invalid && receivedPacket.GuildLeaveRemainSec != 0)
        {
            Engine.Instance.GuildManager.SetReleaseTimeForJoiningGuild(receivedPacket.GuildLeaveRemainSec);
        }

        Engine.Instance.TimeOptionManager.ReplaceAll(receivedPacket.TimeOptionInfos);
        Engine.Instance.EventInfoManager.ReplaceAll(receivedPacket.EventInfos);

        Engine.Instance.MailBoxManager.Clear();
        Engine.Instance.MailBoxManager.Refresh(receivedPacket.MailBoxInfos);

        Engine.Instance.FriendsManager.ClearFriendInfos();
        Engine.Instance.FriendsManager.AddList(FriendListType.FriendList, receivedPacket.ToFriendInfos);
        Engine.Instance.FriendsManager.AddList(FriendListType.RequestFriendList, receivedPacket.RequestFriendInfos);
        Engine.Instance.FriendsManager.AddList(FriendListType.InvitedFriendList, receivedPacket.InvitedFriendInfos);

        Engine.Instance.KnightAgeName = receivedPacket.UserName;
        Engine.Instance.EventAttendInfos = receivedPacket.AttendInfos;
        Engine.Instance.PurchaseAttendInfos = receivedPacket.PurchaseAttendInfos;
        Engine.Instance.AttendRewardID = receivedPacket.AttendRewardID;
        Engine.Instance.AttendCount = receivedPacket.AttendCount;
        Engine.Instance.AttendReward = receivedPacket.AttendReward;

        Engine.Instance.TicketManager.Set(receivedPacket.UserTicketInfos);

        Engine.Instance.RebornGuideDialog[0] = false;
        Engine.Instance.RebornGuideDialog[1] = false;
        Engine.Instance.RebornGuideDialog[2] = false;

        Util.SetServerTime(receivedPacket.ServerTime);
        Engine.Instance.DispatchManager.ConfirmAuthorize(receivedPacket);
    }

    /// <summary>
    /// The game network is processed first, then the village network, every frame.
    /// </summary>
    void Update()
    {
        ProcessNetwork();
        ProcessVillageNetwork();
    }

    void ProcessNetwork() 
    {
        if (Engine.Instance.Network != null)
        {
            // Queued system packets are drained in order. A ForceDisconnect returns at once: a
            // duplicate user gets a restart notice, and any other reason goes straight to the
            // booting scene.
            IPacket system = Engine.Instance.Network.PopSystemPacket();
            while (system != null)
            {
                if (system.ID == PacketID.ForceDisconnect)
                {
                    ForceDisconnectPacket packet = (ForceDisconnectPacket)system;

                    switch (packet.DisconnectReason)
                    {
                        case ForceDisconnectPacket.Reason.DUPLICATEUSER:
                            ForceDisconnectServerWithMessage(UIStringDatas.GetStringData(UIStringDatas.StringData.SameIDConnectedRestart));
                            break;
                        default:
                            ForceDisconnectNoDelay();
                            break;
                    }

                    return;
                }

                system = Engine.Instance.Network.PopSystemPacket();
            }

            // A dead network starts a reconnect with no callback. The reconnect nulls
            // Engine.Instance.Network at once, so later frames skip this block until a new network
            // is set.
            if (Engine.Instance.Network.Alive == false)
            {
                ProcessReconnect();
            }
            else
            {
                // Example: with a DeltaTime of 0.02 per frame, the countdown from 100 reaches zero
                // after 5000 frames.
                m_alivePacketTime -= Engine.Instance.DeltaTime;
                if (m_alivePacketTime <= 0)
                {
                    Engine.Instance.Network.Send(new IamAlivePacket(), true);
                    m_alivePacketTime = DefaultAlivePacketInterval;
                }

                if (CombatTypeHelper.IsNetworkPlay(Engine.Instance.CombatType))
                {
                    m_multiBattlePacketTime -= Engine.Instance.DeltaTime;
                    if (m_multiBattlePacketTime <= 0)
                    {
                        Engine.Instance.Network.Send(new MultiBattlePingPacket(), false);
                        // Clamped so that a configured interval of zero or below still leaves at
                        // least 0.2 between pings.
                        m_multiBattlePacketTime = Mathf.Max(0.2f, Engine.Instance.DataManager.m_multiBattlePingInterval);
                    }
                }

                // Packets queued this frame, including the ones above, are sent here.
                Engine.Instance.Network.FlushSend();
            }
        }
    }

    bool IsMultiBattle()
    {
        switch(Engine.Instance.CombatType)
        {
            case CombatType.PvPLeague:
            case CombatType.EliteRaid:
            case CombatType.Coop:
            case CombatType.Defence:
                return true;
            default:
                return false;
        }
    }

    void ProcessVillageNetwork()
    {
        // While the village connection is dead, a connect is requested on every frame.
        if (Engine.Instance.VillageNetworkIsAlive)
        {
            m_villageAlivePacketTime -= Engine.Instance.DeltaTime;

            if (m_villageAlivePacketTime <= 0)
            {
                Engine.Instance.VillageNetwork.Send(new IamAlivePacket(), true);
                m_villageAlivePacketTime = DefaultAlivePacketInterval;
            }
            Engine.Instance.VillageNetwork.FlushSend();
        }
        else
        {
            VillageServerConnector.TryConnectToVillageServer(true);
        }
    }

    float m_villageAlivePacketTime;

    void ProcessReconnect()
    {
        ReconnectGameServer(null);
    }

    /// <summary>
    /// Also used as a dialog callback; closes networks and then loads the booting scene.
    /// </summary>
    public void ForceDisconnectNoDelay()
    {
        CloseNetwork();
        LoadSceneBooting();
    }

    /// <summary>
    /// Close is called only on live networks, but both references are nulled and ConnectState reset
    /// either way.
    /// </summary>
    private void CloseNetwork()
    {
        if (Engine.Instance.NetworkIsAlive)
        {
            Engine.Instance.Network.Close();
        }
        Engine.Instance.Network = null;

        if (Engine.Instance.VillageNetworkIsAlive)
        {
            Engine.Instance.VillageNetwork.Close();
        }
        Engine.Instance.VillageNetwork = null;

        ConnectState = LoginServerConnectState.NotConnected;
    }

    /// <summary>
    /// Networks are closed immediately, before the user confirms; only the booting-scene load waits
    /// for the notice's confirm.
    /// </summary>
    public void ForceDisconnectServerWithMessage(string message, float delay = -1)
    {
        Engine.Instance.UIContainer.ForceDestroyAuction();

        CloseNetwork();
        
        Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
        Engine.Instance.UIContainer.CreateNoticeDialog(
            0, 
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            message,
            LoadSceneBooting);
    }

    private IEnumerator QueryAndGotoBootingScene(string errorMsg)
    {
        ForceDisconnectServerWithMessage(errorMsg);

        while (true)
        {
            yield return null;
        }
    }

    IEnumerator WaitAndGotoBootingSceneCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        LoadSceneBooting();
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine on this component, including any reconnect chain, so
    /// the lock is cleared here by hand.
    /// </summary>
    void LoadSceneBooting()
    {
        StopAllCoroutines();
        m_reconnectLock = false;
		SocialPlatform.Instance.OnlyPluginLogout(LoginType.GOOGLE);
        AssetBundleUtil.LoadBootingScene();
    }

    /// <summary>
    /// Only one reconnect runs at a time; a call during one waits and then receives the stored
    /// result.
    /// </summary>
    public void ReconnectGameServer(Action<ProgressResult> resultCallback)
    {
        if (m_reconnectLock == false)
            StartCoroutine(ReconnectToGameServer(resultCallback));
        else
            StartCoroutine(WaitReconnect(resultCallback));
    }

    public void UpdateVillageChannel(Action reconnect = null)
    {
        Engine.Instance.VillageServerConnector.ChangeVillage(-1, null);
        Engine.Instance.VillageServerConnector.ConnectVillageServerEvent = reconnect;
    }
}
