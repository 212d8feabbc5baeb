/*
 * Sends one request to the game server and waits for its typed reply, showing a waiting dialog if
 * the caller asks for one, and recovers from a dead or silent connection along the way. Go walks a
 * chain of nested State objects. Each state runs one coroutine step and then either names the next
 * state or leaves it null to stop. The states share the owner's send packet, messages and timeout
 * flag. Every path that reaches a final result goes through End, which records Result and the
 * message, closes the waiting dialog and calls the failure callback. Callers get the reply through
 * the receive callback, receivedPacket, Result and GetMessage.
 */
using System;
using System.Collections;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

/// <summary>
/// 서버로 패킷 보내고 받을 때 로딩ui같은 것들 처리함
/// 팝 같은류의 패킷은 ui넘어오는 속도가 빨라 처리하기 힘들 수 있어서,
/// 패킷전처리해주는 봤을 때 잡아서 처리해주는 훅을 이용해 guid까지 처리완료
/// ErrorTable에 literal 그대로 굴림
/// </summary>
public class PacketBoomerangForGameServer<TSend, TReceive>
             where TSend : AbstractRequestPacket, IPacket
             where TReceive : IPacket
{
    /// <summary>
    /// Looked up once at construction; when it is null every dialog method here returns without
    /// doing anything.
    /// </summary>
    private readonly AttachComponent m_uiAttachComponent;
    private readonly TSend m_sendPacket;
    private readonly string m_connectionFailMessage;
    private readonly string m_noResponseMessage;
    private readonly string m_failMessage;

    /// <summary>
    /// Set only by End on a non-success result, so it stays null after a success unless an earlier
    /// run on this instance failed.
    /// </summary>
    private string m_message = null;
    private PacketBoomerangResult m_result;
    /// <summary>
    /// Copied from Go's argument; End uses it to decide whether a failure opens a notice dialog or
    /// is only logged.
    /// </summary>
    private bool m_errorMessageShowDialog;
    /// <summary>
    /// Set on the first response timeout and never cleared, so within one instance the second
    /// timeout ends the run with NoResponse.
    /// </summary>
    private bool m_timedOut;

    /// <summary>
    /// Seconds of real time the send state waits for the reply before treating it as lost.
    /// </summary>
    public const float CONFIRM_WAIT_TIME = 10.0f;


    /// <summary>
    /// Uses the engine's system messages for the connection-failure, no-response and failure texts.
    /// </summary>
    public PacketBoomerangForGameServer(TSend sendPacket)
       : this(sendPacket,
             SystemMessage.Get(SystemMessage.Key.Boomerang_NoConnect),
             SystemMessage.Get(SystemMessage.Key.Boomerang_NoResponse),
             SystemMessage.Get(SystemMessage.Key.Boomerang_Fail))
    {
    }

    /// <summary>
    /// Reads the AttachComponent under Engine.Instance.UIRoot at construction, so the dialogs Go
    /// uses belong to the UI root that exists at that moment.
    /// </summary>
    public PacketBoomerangForGameServer(TSend sendPacket, string connectionFailMessage, string noReponseMessage, string failMessage)
    {
        m_sendPacket = sendPacket;
        m_connectionFailMessage = connectionFailMessage;
        m_noResponseMessage = noReponseMessage;
        m_failMessage = failMessage;

        m_uiAttachComponent = Engine.Instance.UIRoot.GetComponentInChildren<AttachComponent>();
    }

    /// <summary>
    /// Filled by Go just before the receive state runs, from a handle that already holds the reply,
    /// so it is set even when the reply reports failure.
    /// </summary>
    public TReceive receivedPacket { get; private set; }

    public PacketBoomerangResult Result
    {
        get
        {
            return m_result;
        }
    }

    public string GetMessage()
    {
        return m_message;
    }

    /// <summary>
    /// Drives the state chain one state per coroutine step until a state leaves NextState null.
    /// Flow: alive check, then send and wait, then receive. On loss or timeout it goes through
    /// reconnect, and after a timeout it first forces a disconnect. A failed reconnect ends with
    /// ConnectionFail, and a second timeout, after the request was sent again, with NoResponse.
    /// </summary>
    public IEnumerator Go(UnityEngine.MonoBehaviour mono, Action<TReceive> onReceive = null, bool isDisplayModal = true, Action<PacketBoomerangResult> onFail = null, bool errorMessageShowDialog = false)
    {
        // The waiting dialog opens before the first state runs and is closed only through End.
        StartConnectingUI(isDisplayModal);
        m_errorMessageShowDialog = errorMessageShowDialog;

        // Every run starts from the alive check, so the first send only happens after the engine
        // reports the network alive.
        State state = new NetworkAliveCheckState(this, onReceive, onFail);
        

        while (true)
        {
            if (state is ReceivePacketState)
            {
                // Copied before Progress, so receivedPacket is already set when End and the
                // receive callback run inside that state.
                receivedPacket = (state as ReceivePacketState).ReceivedPacket;
            }

            // Each state runs to completion as a nested coroutine on the caller's MonoBehaviour
            // before the next one is picked, so stopping that MonoBehaviour's coroutines stops the
            // whole chain.
            yield return mono.StartCoroutine(state.Progress());

            if (state.NextState == null)
            {
                break;
            }

            state = state.NextState;
        }
    }

    /// <summary>
    /// Records the result first, so Result already holds its final value when onFail runs. On
    /// failure the optional error dialog is created before the waiting dialog is destroyed. On
    /// success the message is left unchanged and onFail is skipped.
    /// </summary>
    void End(PacketBoomerangResult result, string errorMessage, Action<PacketBoomerangResult> onFail)
    {
        Util.EditorDebugModeLog("[boomeraing end result] " + result);

        m_result = result;
        if (result != PacketBoomerangResult.Success)
        {
            m_message = errorMessage;
            if (m_errorMessageShowDialog)
            {
                ShowErrorMessageDialog();
            }
            else
            {
                Util.EditorDebugModeLog("[boomeraing] " + m_message);    
            }
        }

        // Passes m_message, which is still null after a first success, to the waiting-dialog
        // teardown.
        EndConnectingUI();

        if( result != PacketBoomerangResult.Success )
        {
            if (onFail != null)
            {
                onFail(result);
            }
        }
    }

    /// <summary>
    /// No dialog opens when there is no AttachComponent or the caller asked for no modal; an
    /// already open waiting dialog is reused rather than stacked.
    /// </summary>
    void StartConnectingUI(bool isDisplayModal)
    {
        if (m_uiAttachComponent == null)
        {
            return;
        }

        if (!isDisplayModal)
        {
            return;
        }

        if (!m_uiAttachComponent.IsShowingWaitingDialog)
        {
            m_uiAttachComponent.CreateLoadingWaitingDialog(SystemMessage.Get(SystemMessage.Key.Boomerang_Connecting));
        }
    }

    void EndConnectingUI()
    {
        if (m_uiAttachComponent == null)
        {
            return;
        }

        // Only a dialog that is still showing is destroyed, so End does nothing here when Go
        // opened none.
        if( m_uiAttachComponent.IsShowingWaitingDialog )
        {
            m_uiAttachComponent.LoadingWaitingDialogDestroy(m_message);
        }
    }

    /// <summary>
    /// Shows the stored failure text in a notice dialog and reparents it under the engine UI root.
    /// </summary>
    void ShowErrorMessageDialog()
    {
        if (m_uiAttachComponent == null)
        {
            return;
        }

        NormalDialog dialog = m_uiAttachComponent.CreateNoticeDialog(
            0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            m_message);
        
        dialog.ConfirmButton.gameObject.GetComponent<UIButtonIdentifier>().m_identifier = -1;

        dialog.transform.parent = Engine.Instance.UIRoot.transform;
    }

    /// <summary>
    /// Base of the chain: each state holds the owner and both callbacks and passes them on to the
    /// state it creates. Go reads NextState after Progress finishes, and a state that never sets
    /// m_nextState ends the run.
    /// </summary>
    abstract class State
    {
        protected readonly PacketBoomerangForGameServer<TSend, TReceive> m_owner;
        protected readonly Action<TReceive> m_onReceive;
        protected readonly Action<PacketBoomerangResult> m_onFail;
        protected State m_nextState;

        public State(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail)
        {
            m_owner = owner;
            m_onReceive = onReceive;
            m_onFail = onFail;
        }

        public State NextState
        {
            get
            {
                return m_nextState;
            }
        }

        public abstract IEnumerator Progress();
    }
    
    class NetworkAliveCheckState : State
    {
        public NetworkAliveCheckState(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail)
            : base(owner, onReceive, onFail)
        {
        }

        /// <summary>
        /// Checks the engine's network flag, waiting 0.2 s between checks. After ten failed checks,
        /// about 2 s in, it goes to reconnect without checking again.
        /// </summary>
        public override IEnumerator Progress()
        {
            Util.DevLog("[boomeraing] NetworkAliveCheckState");

            int waitCount = 0;
            while (true)
            {
                if (Engine.Instance.NetworkIsAlive)
                {
                    m_nextState = new SendPacketAndWaitResponseState(m_owner, m_onReceive, m_onFail);
                    yield break;
                }

                yield return new UnityEngine.WaitForSeconds(0.2f);
                waitCount += 1;

                if (waitCount >= 10)
                {
                    break;
                }
            }

            m_nextState = new ReconnectState(m_owner, m_onReceive, m_onFail);
        }
    }

    class ReconnectState : State
    {
        public ReconnectState(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail)
            : base(owner, onReceive, onFail)
        {
        }

        /// <summary>
        /// Polls every 0.2 s, with no time limit, until the engine calls back. Only
        /// ProgressResult.Abort ends the run with ConnectionFail; any other result moves on to send
        /// the request again.
        /// </summary>
        public override IEnumerator Progress()
        {
            Util.DevLog("[boomeraing] ReconnectState");

            Util.EditorLogWarning(string.Format("[boomeraing] Network is Dead. Try reconnect Gameserver."));
            bool reconnectWait = true;
            ProgressResult progressResult = ProgressResult.KeepGoing;
            
            Engine.Instance.ReconnectGameServer(result =>
                {
                    reconnectWait = false;
                    progressResult = result;
                    Util.EditorLogWarning(string.Format("[boomeraing] Reconnect result is {0}", progressResult));
                });

            while (reconnectWait)
            {
                yield return new UnityEngine.WaitForSeconds(0.2f);
            }

            if (progressResult == ProgressResult.Abort)
            {
                Util.EditorLogWarning(string.Format("[boomeraing] Abort boomerang with Reconnect."));

                m_owner.End(PacketBoomerangResult.ConnectionFail, m_owner.m_connectionFailMessage, m_onFail);

                m_nextState = null;

                yield break;
            }

            Util.DevLog(string.Format("[boomeraing] Reconnect Success And KeepGoing."));
            m_nextState = new SendPacketAndWaitResponseState(m_owner, m_onReceive, m_onFail);
        }
    }

    class SendPacketAndWaitResponseState : State
    {
        public SendPacketAndWaitResponseState(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail)
            : base(owner, onReceive, onFail)
        {
        }

        /// <summary>
        /// Sends the request, then checks each frame until the handle holds a reply. While waiting,
        /// a dead network aborts the handle and goes to reconnect, which leads to a resend;
        /// otherwise the elapsed time is compared with CONFIRM_WAIT_TIME.
        /// </summary>
        public override IEnumerator Progress()
        {
            Util.DevLog("[boomeraing] SendPacketAndWaitResponseState");

            // A connection lost between states goes straight to reconnect without sending.
            if (!Engine.Instance.NetworkIsAlive)
            {
                m_nextState = new ReconnectState(m_owner, m_onReceive, m_onFail);
                yield break;
            }

            // Runs before every send, including the resend after a reconnect.
            Engine.Instance.TutorialGuideManager.TrySendCurrentGuideEndPacket();

            IReserveHandle receiveHandle = Engine.Instance.Network.SendAndReserveReceive<TReceive>(m_owner.m_sendPacket);
            Util.EditorDebugModeLog("[boomeraing] send packet : " + m_owner.m_sendPacket.GetType().Name);

            // realtimeSinceStartup makes the limit count real seconds whatever Time.timeScale is.
            float startTime = UnityEngine.Time.realtimeSinceStartup;

            while (receiveHandle.Packet == null)
            {
                if (!Engine.Instance.NetworkIsAlive)
                {
                    // The reservation is aborted before moving on; the next send state makes a
                    // fresh one.
                    receiveHandle.Abort();
                    m_nextState = new ReconnectState(m_owner, this.m_onReceive, m_onFail);
                    yield break;
                }

                // Example: no reply for 10 s leads to ForceDisconnect, then Reconnect, then a
                // resend. If the resend also gets nothing for 10 s, m_timedOut is already true and
                // the run ends with NoResponse.
                if (UnityEngine.Time.realtimeSinceStartup - startTime > CONFIRM_WAIT_TIME)
                {
                    Type t = typeof(TReceive);
                    Util.EditorLogWarning(string.Format("Expected {0}. but never received", t.Name));
                    receiveHandle.Abort();

                    // After a first timeout the connection is torn down and rebuilt, and the
                    // request is sent again; a second timeout ends with NoResponse.
                    if (m_owner.m_timedOut)
                    {
                        m_owner.End(PacketBoomerangResult.NoResponse, m_owner.m_noResponseMessage, m_onFail);
                        m_nextState = null;
                        yield break;
                    }
                    m_owner.m_timedOut = true;
                    m_nextState = new ForceDisconnectGameServerState(m_owner, this.m_onReceive, m_onFail);
                    yield break;
                }

                yield return null;
            }

            // The handle, not the packet, is passed on; ReceivePacketState reads the packet from
            // it.
            m_nextState = new ReceivePacketState(m_owner, m_onReceive, m_onFail, receiveHandle);
        }
    }

    class ForceDisconnectGameServerState : State
    {
        public ForceDisconnectGameServerState(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail)
            : base(owner, onReceive, onFail)
        {
        }

        /// <summary>
        /// Drops the engine's game-server connection and hands over to ReconnectState, which
        /// rebuilds it and then resends the request.
        /// </summary>
        public override IEnumerator Progress()
        {
            Util.DevLog("[boomeraing] ForceDisconnectGameServerState");

            Engine.Instance.DisconnectGameServer();
            m_nextState = new ReconnectState(m_owner, m_onReceive, m_onFail);

            yield break;
        }
    }

    class ReceivePacketState : State
    {
        private readonly IReserveHandle m_receivePacketHandle;

        public ReceivePacketState(PacketBoomerangForGameServer<TSend, TReceive> owner, Action<TReceive> onReceive, Action<PacketBoomerangResult> onFail, IReserveHandle receivePacketHandle)
            : base(owner, onReceive, onFail)
        {
            m_receivePacketHandle = receivePacketHandle;
        }

        public TReceive ReceivedPacket
        {
            get
            {
                return (TReceive)m_receivePacketHandle.Packet;
            }
        }

        /// <summary>
        /// A reply that implements ISuccessCheckPacket with IsSuccess false ends with Fail and the
        /// ErrorTable text for its MessageIndex, and onReceive is not called. Any other reply
        /// counts as success.
        /// </summary>
        public override IEnumerator Progress()
        {
            Util.DevLog("[boomeraing] ReceivePacketState");

            if (ReceivedPacket is ISuccessCheckPacket) // 패킷하나에서 성공확인 방식 두개 이상을 사용하면 생기는 중복을 막기위해 단일체크로
            {
                ISuccessCheckPacket successCheckPacket = (ISuccessCheckPacket)ReceivedPacket;
                if (!successCheckPacket.IsSuccess)
                {
                    var errorMsg = ErrorTable.Get(successCheckPacket.MessageIndex);
                    m_owner.End(PacketBoomerangResult.Fail, errorMsg, m_onFail);
                    yield break;
                }
            }

            // End runs before onReceive, so the waiting dialog is closed and Result reads Success
            // inside the callback.
            m_owner.End(PacketBoomerangResult.Success, string.Empty, m_onFail);
            Util.EditorDebugModeLog("[boomeraing] receive packet : " + ReceivedPacket.GetType().Name);

            if (m_onReceive != null)
            {
                m_onReceive(ReceivedPacket);
            }
        }
    }
}
