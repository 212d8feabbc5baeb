/*
 * A popup that asks what to do with one chest. SetData stores the three action callbacks, shows
 * the chest through an embedded inventory slot, and switches between the Full and Free button
 * groups. Each button runs its callback and then fades the popup out, so SetData must run before
 * any button is pressed, or the callback is null.
 */
using System;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

public class TreasureChestOpenPopupDialog : DialogComponent
{
    public enum EOpenPopupButtonType
    {
        Full,
        Free,
        None
    }

    public TreasureChestInvenSlot m_chestInvenSlot;
    public GameObject m_fullSlotTypeGO;
    public GameObject m_freeSlotTypeGO;

    public UILabel m_descriptionLabel;
    public UILabel m_costLabel;

    private TreasureBoxItem m_item;

    private Action OnOpen;
    private Action OnThrowAway;
    private Action OnImmediatelyOpen;

    public void SetData(EOpenPopupButtonType type, TreasureBoxItem item, int cost,
        Action openAction, Action throwAway, Action immediatelyOpen)
    {
        m_item = item;
        OnOpen = openAction;
        OnThrowAway = throwAway;
        OnImmediatelyOpen = immediatelyOpen;
        SetChest();

        SetButton(type, cost);
    }

    private void SetButton(EOpenPopupButtonType type, int cost)
    {
        if (type == EOpenPopupButtonType.Full)
        {
            m_fullSlotTypeGO.SetActive(true);
            m_freeSlotTypeGO.SetActive(false);

            // The cost label is written only in Full mode; Free mode leaves its text unchanged.
            m_costLabel.text = cost.ToString();
            m_descriptionLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxNotice_Gem);

        }
        else
        {
            m_fullSlotTypeGO.SetActive(false);
            m_freeSlotTypeGO.SetActive(true);
            m_descriptionLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxNotice);
        }
    }

    private void SetChest()
    {
        // The preview slot gets a null dialog, so it only displays the chest here.
        m_chestInvenSlot.Init(null, m_item);
    }

    public void OnClickExit()
    {
        fadeOutEffect();
    }

    public void OnClickConfirm()
    {
        // The callback runs before the fade begins, so the owning slot sends its request while the
        // popup is still open.
        OnOpen();
        fadeOutEffect();
    }

    public void OnClickImmediatelyOpen()
    {
        OnImmediatelyOpen();
        fadeOutEffect();
    }

    public void OnClickThrowAway()
    {
        OnThrowAway();
        fadeOutEffect();
    }
}
