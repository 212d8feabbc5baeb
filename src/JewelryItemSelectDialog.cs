/*
 * Shows the accessory slots that a selection ticket allows and opens ItemSelectDialog for the slot
 * the player taps. OnSetData activates one JewelryItemSelectRenderer for each flagged slot and
 * widens the background to fit. A renderer click reports its slot index to onButtonClick, which
 * passes that index, the ticket's grade and the mail number on. When that dialog finishes, this
 * one destroys itself and calls OnComfirm.
 */
using System;
using UnityEngine;

using ServerLibrary.Packets;
using Assets.Script.Engine;

using GameDefines;

public class JewelryItemSelectDialog : DialogComponent
{
    public UILabel m_TitleLabel;

    public UILabel m_subInfoLabel;

    public UIButton m_CancelButton;

    public Action<long> OnComfirm;

    public UIGrid m_UiGrid;

    public JewelryItemSelectRenderer[] m_ItemSelectRenderers;

    public int m_mailNo;

    public UISprite m_Background;

    AccessoriesSelectInfo info;

    public int m_BackgroundDefaultSize = 180;

    public int m_BackgrounGapSize = 200;

    protected override void Awake()
	{
        m_TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket);
        m_subInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChoiceItemNotice);
    }

    public void OnSetData(int mailNo, int id)
    {
        if (id < 0)
        {
            return;
        }

        info = AccessoriesSelectTable.Get(id);

        var itemList = AccessoriesSelectTable.GetAccessoriesItemList(id);

        
        int itemCount = 0;
        m_mailNo = mailNo;

        for (int i = 0; i < m_ItemSelectRenderers.Length; i ++ )
        {
             
            // A slot is shown only when its flag is 1. Renderers that are not flagged keep
            // whatever active state they already had.
            if (itemList != null && itemList[i] == 1)
            {
                m_ItemSelectRenderers[i].gameObject.SetActive(true);
                m_ItemSelectRenderers[i].OnSetDate(i, onButtonClick);
                itemCount++;
            }
        }

        m_UiGrid.Reposition();
        // With the default field values, three shown slots give 180 + 3 × 200 = 780.
        m_Background.width = m_BackgroundDefaultSize + (itemCount * m_BackgrounGapSize);
    }

    void onButtonClick(int _type)
    {
        if (info != null)
        {
            Engine.Instance.UIContainer.CreateItemSelectDialog(m_mailNo, _type, info.Grade, onSelecteItem);
        }
    }

    void onSelecteItem(long mailNo)
    {
        GameObject.Destroy(this.gameObject);
        // Passes its own stored mail number, not the argument it received.
        OnComfirm(m_mailNo);
    }

    public void onCancelClick(GameObject obj)
    {
        GameObject.Destroy(this.gameObject);    
    }
}
