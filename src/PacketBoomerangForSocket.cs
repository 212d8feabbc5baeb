/*
 * Sends one request over a given INetwork and waits for the typed reply, with no reconnect. Go
 * waits up to about 2 s for the network to be alive, sends, then polls once per frame for up to 10
 * s and checks the reply's success flag. Each outcome goes to End. End records Result and the
 * message that GetMessage returns, closes the waiting dialog with a combined text, and passes
 * failures to the caller's onFail together with their message.
 */
using System;
using System.Collections;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

/// <summary>
/// 서버로 패킷 보내고 받을 때 로딩 같은 것들 처리
/// 지금은 EngineSocket을 이용한 통계서버 전용
/// 
/// 부메랑 결과를 기능 쪽에서 받아 처리하는 경우가 많아
/// 결과에 따른 UI 출력은 기능 쪽에서 직접 처리
/// 출력한 메시지는 GetMessage로 읽어올 수 있도록 처리 <- 코루틴 콜백 익명클로저에서 액세스하는건 피하고 싶음
/// </summary>

public class PacketBoomerangForSocket<TSend, TReceive>
                where TSend : IPacket
                where TReceive : IPacket
{
    private readonly INetwork m_network;
    private readonly AttachComponent m_uiAttachComponent;
    private readonly TSend m_sendPacket;
    private readonly string m_connectionFailMessage;
    private readonly string m_noResponseMessage;
    /// <summary>
    /// Used only as the prefix of the text passed when the waiting dialog is closed after a
    /// failure.
    /// </summary>
    private readonly string m_failMessage;

    private string m_message = null;
    private PacketBoomerangResult m_result;

    public const float CONFIRM_WAIT_TIME = 10.0f;

    // 기본 에러 메시지쓰는 부메랑
    public PacketBoomerangForSocket(INetwork network, TSend sendPacket)
        : this(network, sendPacket,
              SystemMessage.Get(SystemMessage.Key.Boomerang_NoConnect),
              SystemMessage.Get(SystemMessage.Key.Boomerang_NoResponse),
              SystemMessage.Get(SystemMessage.Key.Boomerang_Fail))
    {
    }

    public PacketBoomerangForSocket(INetwork network, TSend sendPacket, string connectionFailMessage, string noResponseMessage, string failMessage)
    {
        m_network = network;
        m_sendPacket = sendPacket;
        m_connectionFailMessage = connectionFailMessage;
        m_noResponseMessage = noResponseMessage;
        m_failMessage = failMessage;

        // UIRoot may be missing here; the AttachComponent then stays null and every dialog call in
        // this class does nothing.
        if (Engine.Instance.UIRoot != null)
        {
            m_uiAttachComponent = Engine.Instance.UIRoot.GetComponentInChildren<AttachComponent>();
        }
    }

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

    public IEnumerator Go(Action<TReceive> onReceive = null, bool isDisplayModal = true, Action<PacketBoomerangResult, string> onFail = null)
    {
        // A null network ends Go before any dialog opens and without calling End, so Result keeps
        // its default value and no callback runs.
        if (m_network == null)
        {
            yield break;
        }

        StartConnectingUI(isDisplayModal);

        // Up to ten waits of 0.2 s; the check after the loop decides, so a network that is alive
        // at about 2 s still proceeds.
        if (!m_network.Alive)
        {
            int i = 0;
            while (true)
            {
                if (m_network.Alive)
                {
                    break;
                }

                yield return new UnityEngine.WaitForSeconds(0.2f);

                i++;
                if (i >= 10)
                {
                    break;
                }
            }
        }

        if (!m_network.Alive)
        {
            End(PacketBoomerangResult.ConnectionFail, m_connectionFailMessage, onFail);
            yield break;
        }

        IReserveHandle receiveHandle = m_network.SendAndReserveReceive<TReceive>(m_sendPacket);

        Util.EditorDebugModeLog("[boomeraing] send packet : " + m_sendPacket.GetType().Name);

        float startTime = UnityEngine.Time.realtimeSinceStartup;
        while (true)
        {
            // The limit is tested before the reply each frame, so a reply first seen after 10 s of
            // real time still ends the run with NoResponse.
            if ((UnityEngine.Time.realtimeSinceStartup - startTime) > CONFIRM_WAIT_TIME)
            {
                Type t = typeof(TReceive);
                Util.EditorLogWarning(string.Format("Expected {0}. but never received", t.Name));
                receiveHandle.Abort();

                End(PacketBoomerangResult.NoResponse, m_noResponseMessage, onFail);

                yield break;
            }

            if (receiveHandle.Packet == null)
            {
                yield return null;
                continue;
            }

            break;
        }

        IPacket receivePacket = receiveHandle.Packet;

        // A reply with IsSuccess false ends with Fail and its ErrorTable text; onReceive is then
        // not called.
        if (receivePacket is ISuccessCheckPacket) // 패킷하나에서 성공확인 방식 두개 이상을 사용하면 생기는 중복을 막기위해 단일체크로
        {
            ISuccessCheckPacket successCheckPacket = (ISuccessCheckPacket)receivePacket;
            if (!successCheckPacket.IsSuccess)
            {
                string errorMsg = ErrorTable.Get(successCheckPacket.MessageIndex);

                End(PacketBoomerangResult.Fail, errorMsg, onFail);

                yield break;
            }
        }
        
        // End runs before onReceive, so the dialog is closed and Result reads Success inside the
        // callback.
        End(PacketBoomerangResult.Success, string.Empty, onFail);

        Util.EditorDebugModeLog("[boomeraing] receive packet : " + receivePacket.GetType().Name);
        
        if (onReceive != null)
        {
            onReceive((TReceive)receivePacket);
        }
    }

    /// <summary>
    /// onFail receives the same text that is stored in m_message. On success neither m_message nor
    /// any callback is touched.
    /// </summary>
    void End(PacketBoomerangResult result, string errorMessage, Action<PacketBoomerangResult, string> onFail)
    {
        Util.EditorDebugModeLog("[boomeraing end result] " + result);

        m_result = result;
        if (result != PacketBoomerangResult.Success)
        {
            m_message = errorMessage;
            Util.EditorDebugModeLog("[boomeraing] " + m_message);
        }

        EndConnectingUI();

        if( result != PacketBoomerangResult.Success )
        {
            if (onFail != null)
            {
                onFail(result, errorMessage);
            }
        }
    }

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

        if( m_uiAttachComponent.IsShowingWaitingDialog )
        {
            string message = m_message;
            // Example: failMessage "A" and m_message "B" close the dialog with "A-B". After a
            // success m_message is normally null, and that value is passed on unchanged.
            if (!string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(m_failMessage))
            {
                message = m_failMessage + "-" + message;
            }

            m_uiAttachComponent.LoadingWaitingDialogDestroy(message);
        }
    }
}
