/*
 * One chest entry in the inventory list, also reused for the preview inside the open popup. Init
 * stores the dialog and chest, then fills the name, icon, grade sprites and open time from the
 * chest's reward table row. A click opens the popup in Full mode with the table's open cost when
 * every unlocked release slot is used, or in Free mode at zero cost otherwise. The popup buttons
 * call back here, and each callback forwards to a dialog request method.
 */
using ServerLibrary.Packets;
using UnityEngine;
using Engine = Assets.Script.Engine;

public class TreasureChestInvenSlot : MonoBehaviour
{
    public UILabel m_nameLabel;
    public UILabel m_timeLabel;
    public UIButton m_slotButton;

    public UITextureLoaderFromAssetBundle m_chestIconTexture;
    public UISprite m_gradeLineSprite;
    public UISprite m_gradeBarSprite;

    private const string GradeFrameName = "small_item_0";
    private const string GradeBarName = "slot_item_0";

    private TreasureBoxItem m_item;
    private TreasureChestDialog m_dialog;

    private NormalDialog m_noticeDiaglog;

    public void OnClickEvent(GameObject target)
    {
        if(target == m_slotButton.gameObject)
        {
            OnSlotClick();
        }
    }

    private void OnSlotClick()
    {
        TreasureChestOpenPopupDialog popup = Engine.Engine.Instance.UIContainer.CreateTreasureChestOpenPopupDialog();

        if (popup == null)
            return;

        // For example, 2 chests opening with a maximum of 2 gives Full, while 1 of 2 gives Free.
        if (Engine.Engine.Instance.TreasureChestManager.GetReleaseSlotCount() >= Engine.Engine.Instance.TreasureChestManager.ReleaseSlotMaxCount)
        {
            TreasureBox_RewardInfo rewardInfo = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(m_item._ItemTableID);
            popup.SetData(TreasureChestOpenPopupDialog.EOpenPopupButtonType.Full, m_item, rewardInfo.Open_Cost, OnConfirmDialogButton, OnThrowAway, OnClickImmediatelyOpen);
        }
        else
        {
            popup.SetData(TreasureChestOpenPopupDialog.EOpenPopupButtonType.Free, m_item, 0, OnConfirmDialogButton, OnThrowAway, OnClickImmediatelyOpen);
        }
    }

    private void OnThrowAway()
    {
        TreasureBox_RewardInfo rewardInfo = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(m_item._ItemTableID);
        // The table's open cost is passed along, so RequestTreasureBoxOpenEnd checks the gem
        // balance before removing.
        m_dialog.RequestTreasureBoxOpenEnd(m_item, rewardInfo.Open_Cost, TreasureBoxOpenEndRequestPacket.OPCodeType.REMOVE);
    }

    private void OnClickImmediatelyOpen()
    {
        TreasureBox_RewardInfo rewardInfo = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(m_item._ItemTableID);
        // USEGEM pays the open cost in gems to finish the chest at once; the same gem check
        // applies.
        m_dialog.RequestTreasureBoxOpenEnd(m_item, rewardInfo.Open_Cost, TreasureBoxOpenEndRequestPacket.OPCodeType.USEGEM);
    }

    private void OnConfirmDialogButton()
    {
        // Begins the normal timed open for this chest.
        m_dialog.RequestOpenStartChest(m_item);
    }

    public void Init(TreasureChestDialog dialog, TreasureBoxItem chestInfo)
    {
        // A null chest returns early, leaving any earlier dialog, item and display in place.
        if (chestInfo == null)
            return;

        m_dialog = dialog;
        m_item = chestInfo;

        SetInvenSlot();
    }

    private void SetInvenSlot()
    {
        // If the chest has no table row, the slot keeps its previous icon, time and name.
        TreasureBox_RewardInfo rewardInfo = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(m_item._ItemTableID);
        if(rewardInfo == null)
        {
            return;
        }

        SetIcon(rewardInfo);
        SetTime(rewardInfo.Open_Time);


        m_nameLabel.text = rewardInfo.Box_Name;
    }

    private void SetIcon(TreasureBox_RewardInfo item)
    {
        m_chestIconTexture.SetTextureName(item.Icon_Name);
        // One frame colour value is cast to two different enums, and each enum member's name
        // becomes a sprite name.
        m_gradeLineSprite.spriteName = ((TreasureBox_Reward_Icon_Frame_Line)item.Reward_Icon_Frame_Color).ToString();
        m_gradeBarSprite.spriteName = ((TreasureBox_Reward_Icon_Frame_Bottom)item.Reward_Icon_Frame_Color).ToString();
    }

    private void SetTime(int openTime)
    {
        // openTime is in seconds and only whole units are shown. For example, 5400 gives hour 1,
        // so the label shows 1 plus the hour text. 1800 gives hour 0 and min 30, so the label
        // shows 30 plus the minute text.
        int hour = openTime / 3600;
        int min = openTime / 60;

        if (hour > 0)
        {
            m_timeLabel.text = hour + UIStringDatas.GetStringData(UIStringDatas.StringData.TxtLabelHour);
        }
        else
        {
            m_timeLabel.text = min + UIStringDatas.GetStringData(UIStringDatas.StringData.TxtLabelMin);
        }
    }
}
