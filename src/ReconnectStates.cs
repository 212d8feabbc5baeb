/*
 * Game-server reconnect steps, run in sequence by ServerConnectorScript.ReconnectToGameServer,
 * which calls Process and then follows GetNextState until it returns null. CreateNetworkState
 * builds a fresh ClientNetwork. NetworkConnectState retries connecting to the address from the
 * login confirm packet, and CheckCipherState waits for the cipher before handing over to
 * ReconnectAuthorizeState. A cipher timeout starts over with a new network. A user abort reports
 * ProgressResult.Abort and returns to the booting scene, and an open auction leads to
 * WaitAndRestartGameState.
 */
using System.Collections;
using Assets.Script.Common;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

internal class CheckCipherState : IReconnectState
{
    private readonly ServerConnectorScript m_owner;
    private readonly LoginConfirmPacket m_loginConfirmPacket;
    private ClientNetwork m_network;
    private IReconnectState m_nextState;

    public CheckCipherState(ServerConnectorScript owner, LoginConfirmPacket loginConfirmPacket, ClientNetwork network)
    {
        m_owner = owner;
        m_loginConfirmPacket = loginConfirmPacket;
        m_network = network;
    }

    /// <summary>
    /// Ten checks 0.5 s apart. If the tenth fails, it waits a last 0.5 s, about 5 s in all, and
    /// then rebuilds the network from scratch.
    /// </summary>
    public IEnumerator Process(System.Action<ProgressResult> resultCallback)
    {
        for (int i = 0; i < 10; i++)
        {
            if (m_network.Cipher.IsReady())
            {
                m_nextState = new ReconnectAuthorizeState(m_owner, m_loginConfirmPacket, m_network);
                yield break;
            }

            yield return new WaitForSeconds(0.5f);
        }

        // reconnect authorize fail
        m_nextState = new CreateNetworkState(m_owner, m_loginConfirmPacket);
    }

    public IReconnectState GetNextState()
    {
        return m_nextState;
    }
}

internal class CreateNetworkState : IReconnectState
{
    private readonly ServerConnectorScript m_owner;
    private readonly LoginConfirmPacket m_loginConfirmPacket;
    private ClientNetwork m_network;
    private IReconnectState m_nextState;

    public CreateNetworkState(ServerConnectorScript owner, LoginConfirmPacket loginConfirmPacket)
    {
        m_owner = owner;
        m_loginConfirmPacket = loginConfirmPacket;
    }

    public IEnumerator Process(System.Action<ProgressResult> resultCallback)
    {
        // Each pass through this state starts from a new, unconnected ClientNetwork that shares
        // the engine's PacketPopLocker.
        m_network = new ClientNetwork(Engine.Instance.PacketPopLocker);
        Util.EditorDebugModeLog("Reconnecting to game server : " + m_loginConfirmPacket.GameServerIP + ":" + m_loginConfirmPacket.GameServerPort);
        m_nextState = new NetworkConnectState(m_owner, m_loginConfirmPacket, m_network);
        yield break;
    }

    public IReconnectState GetNextState()
    {
        return m_nextState;
    }
}



internal class NetworkConnectState : IReconnectState
{
    private readonly ServerConnectorScript m_owner;
    private readonly LoginConfirmPacket m_loginConfirmPacket;
    private readonly ClientNetwork m_network;
    private IReconnectState m_nextState;

    public NetworkConnectState(ServerConnectorScript owner, LoginConfirmPacket loginConfirmPacket, ClientNetwork network)
    {
        m_owner = owner;
        m_loginConfirmPacket = loginConfirmPacket;
        m_network = network;
    }

    /// <summary>
    /// Loops every 0.5 s. An alive network moves on to the cipher check, a user abort ends the
    /// reconnect, and otherwise Connect is tried again. Exceptions from Connect are only logged,
    /// and the loop retries.
    /// </summary>
    public IEnumerator Process(System.Action<ProgressResult> resultCallback)
    {
        NormalDialog noticeDialog = null;
        bool abortByUser = false;
        int waitCount = 0;

        while (true)
        {
            // Checked before the abort flag, so a connection that comes up after the question is
            // shown still wins and the dialog is closed.
            if (m_network.Alive)
            {
                if (noticeDialog != null)
                {
                    noticeDialog.Close();
                }

                m_nextState = new CheckCipherState(m_owner, m_loginConfirmPacket, m_network);
                yield break;
            }

            if (abortByUser)
            {
                if (noticeDialog != null)
                {
                    noticeDialog.Close();
                }

                // 도전 실패
                m_nextState = null;
                if (resultCallback != null)
                {
                    resultCallback(ProgressResult.Abort);
                }
                
                // The callback learns of the abort before ForceDisconnectNoDelay closes the
                // networks and loads the booting scene.
                m_owner.ForceDisconnectNoDelay();
                yield break;
            }

            waitCount++;
            // After more than ten attempts, about 5 s, the waiting dialog is closed and the user
            // is asked once; a non-null noticeDialog keeps the question from being created again.
            if (waitCount > 10 && noticeDialog == null)
            {
                Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
                //재시도하면 실패한것으로 보고 중단 처리할 수 있다는 메시지
                //끊는 버튼 누르면 changelevel 을 이용한 방법으로 재시도

                bool auctionIsOpen = Engine.Instance.UIContainer.AuctionIsOpen;

                // With the auction UI open, no question is asked and the game restarts through
                // WaitAndRestartGameState.
                if (auctionIsOpen)
                {
                    m_nextState = new WaitAndRestartGameState(m_owner);
                    yield break;
                }

                noticeDialog = Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(
                    0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.QueryRestartWhileReconnecting),
                    () =>
                    {
                        // Only sets a flag; the loop acts on it at its next pass, up to 0.5 s
                        // later.
                        abortByUser = true;
                    });
            }

            try
            {
                m_network.Connect(m_loginConfirmPacket.GameServerIP, m_loginConfirmPacket.GameServerPort);
            } catch
            {
                Util.EditorDebugModeLog("Socket connect error to game server : " + m_loginConfirmPacket.GameServerIP + ":" + m_loginConfirmPacket.GameServerPort);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public IReconnectState GetNextState()
    {
        return m_nextState;
    }
}

internal class WaitAndRestartGameState : IReconnectState
{
    private readonly ServerConnectorScript m_owner;

    public WaitAndRestartGameState(ServerConnectorScript owner)
    {
        m_owner = owner;
    }

    /// <summary>
    /// Shows the restart notice and then yields forever. It ends when the notice's confirm loads
    /// the booting scene, whose StopAllCoroutines also stops the coroutine driving this chain.
    /// </summary>
    public IEnumerator Process(System.Action<ProgressResult> resultCallback)
    {
        string msg = UIStringDatas.GetStringData(UIStringDatas.StringData.DisconnectNetworkAndRestart);
        m_owner.ForceDisconnectServerWithMessage(msg);
        while(true)
            yield return null;
    }

    public IReconnectState GetNextState()
    {
        return null;
    }
}
