/*
 * Takes a coupon code, sends it to the game server and reports the result in a notice dialog.
 * Confirm is enabled only while the field holds exactly 16 characters. Confirming sends a
 * registration request, and its reply is handled in OnReceivePacket, which closes this dialog
 * whether or not the coupon was accepted.
 */
using ServerLibrary;
using UnityEngine;

public class CouponInputDialog : DialogComponent
{
    const int m_couponCodeCount = 16;

    public UIButton m_confirmButton;
    public UIButton m_cancelButton;
    public UILabel m_titleLabel;
    public UILabel m_infoLabel;
    public UILabel m_confirmButtonLabel;
    public UIInput m_inputLabel;

    protected override void Start()
    {
        base.Start();
        m_confirmButton.isEnabled = false;
    }

    void Update()
    {
        // Checked every frame; a code of 15 or 17 characters keeps confirm disabled.
        bool enabled = m_inputLabel.value.Length == m_couponCodeCount;
        m_confirmButton.isEnabled = enabled;
    }

    public void SetData(string title, string info, string confirmStr)
    {
        m_titleLabel.text = title;
        m_infoLabel.text = info;
        m_confirmButtonLabel.text = confirmStr;
        m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingCouponInput);
    }

    public void OnClickEvent(GameObject target)
    {
        if(target == m_confirmButton.gameObject)
        {
            SendPacketRequest();
        }
        else
        {
            // Any other target, including the cancel button, closes the dialog without sending.
            fadeOutEffect(0.0f);
        }
    }

    private void SendPacketRequest()
    {
        ServerLibrary.Packets.CouponRegisterRequestPacket packet = new ServerLibrary.Packets.CouponRegisterRequestPacket();
        packet.CouponCode = m_inputLabel.value;

        PacketBoomerangForGameServer<ServerLibrary.Packets.CouponRegisterRequestPacket, ServerLibrary.Packets.CouponRegisterConfirmPacket> tryCoupon = new PacketBoomerangForGameServer<ServerLibrary.Packets.CouponRegisterRequestPacket, ServerLibrary.Packets.CouponRegisterConfirmPacket>(packet);
        // The request runs as a coroutine on this dialog, and the server's confirm packet is
        // passed to OnReceivePacket.
        StartCoroutine(tryCoupon.Go(this, OnReceivePacket));
    }

    private void OnReceivePacket(ServerLibrary.Packets.CouponRegisterConfirmPacket packet)
    {
        if (packet.IsSuccess == true)
        {
            // On success the mailbox is refreshed from the reply's mailbox data, and the notice
            // says the reward was sent to the mailbox.
            Assets.Script.Engine.Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.RewardSendToMailBox));
        }
        else
        {
            string str = ErrorTable.Get(packet.MessageIndex);
            // A failure message sent by the server takes precedence over the ErrorTable text for
            // the message index.
            if(string.IsNullOrEmpty(packet.FailMsg) == false)
            {
                str = packet.FailMsg;
            }

            Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), str);
        }

        fadeOutEffect(0.0f);
    }
}
