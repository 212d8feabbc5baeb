/*
 * Runs a cash purchase followed by a chain of server calls. The steps are: buy the item; once
 * every reward has been processed, request a mission status update; then fetch the sequential shop
 * products; and finally call the caller's end callback. For guest accounts the purchase does not
 * start at once: a notice is shown with CashBuyProcess as its callback. The shop table ID and the
 * end callback are stored on the instance between steps.
 */
using System;
using ServerLibrary.Packets;

public class NoticeShopBuyProcess
{
    private int m_shopTableID;
    public Action ProcessEnd;

    public void TryPurchaseItem(int shopTableID, Action endProcess)
    {
        m_shopTableID = shopTableID;
        ProcessEnd = endProcess;

        if (Assets.Script.Engine.Engine.GuestLoginMode)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(
                        NoticeDialog.DefaultDialog,
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.GuestCashBuyNoticeStr),
                        CashBuyProcess);
        }
        else
        {
            CashBuyProcess();
        }
    }

    private void CashBuyProcess()
    {
        CashBuyer.Instance.CashBuyProcess(m_shopTableID);
       // The completion hook is assigned after the buy call, and it replaces any hook already set
       // on the shared CashBuyer.
       CashBuyer.Instance.OnAllRewardProcessComplete = RequestMissionUpdate;
    }

    void RequestMissionUpdate()
    {
        var request = new MissionStatusUpdateRequestPacket();
        var packet = new PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket>(request);
        // The request coroutine runs on the shared StaticMonoBehaviour, not on the dialog, so
        // disabling the dialog does not stop it.
        Assets.Script.Engine.StaticMonoBehaviour.Instance.StartCoroutine(packet.Go(Assets.Script.Engine.StaticMonoBehaviour.Instance, OnMissionUpdated, true));
    }

    void OnMissionUpdated(MissionStatusUpdateConfirmPacket received)
    {
        // Mission sync data is updated before the popup products are requested, so the end
        // callback sees both updates.
        Assets.Script.Engine.Engine.Instance.MissionManager.AppendOrRefreshSyncData(received.UpdatedMissions);

        RequestSequentialShopProductPopupRequestPacket();
    }

    private void RequestSequentialShopProductPopupRequestPacket()
    {
        var request = new SequentialShopProductPopupRequestPacket();
        var packet =
            new PacketBoomerangForGameServer<SequentialShopProductPopupRequestPacket, SequentialShopProductPopupConfirmPacket>(request);

        Assets.Script.Engine.StaticMonoBehaviour.Instance.StartCoroutine(packet.Go(Assets.Script.Engine.StaticMonoBehaviour.Instance,
            ResponseSequentialShopProductPopupRequestPacket, true));
    }

    void ResponseSequentialShopProductPopupRequestPacket(SequentialShopProductPopupConfirmPacket packet)
    {
        Assets.Script.Engine.Engine.Instance.ShopDataManager.SetSequentialShopProduct(packet.SequentialShopProducts);
        // Only the ID is cleared; ProcessEnd stays assigned until the next purchase replaces it.
        m_shopTableID = 0;
        if (ProcessEnd != null)
        {
            ProcessEnd();
        }
    }
}
