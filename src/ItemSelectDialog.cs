/*
 * Lets the player pick one accessory from a table-driven list and claims it against a mail entry.
 * SetData fills a grid with one renderer for each item of the chosen type and grade. A renderer
 * click goes to onClickEvent, which moves the highlight, fills the preview renderer and enables
 * confirm. Confirm sends a select request with the item's table ID and the mail number. A
 * successful reply adds the item to the inventory and shows a notice; closing that notice calls
 * onItemSelection and destroys the dialog. Cancel destroys the dialog without that callback.
 */
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using UnityEngine;

public class ItemSelectDialog : DialogComponent
{
	public InventoryRenderer m_InventoryRenderer;

    public InventoryRenderer m_InventorySeleteRenderer;

    public UIGrid m_UiGrid;

    public UILabel m_TitleLabel;

    public UILabel m_SubInfoLabel1;

    public UILabel m_SubInfoLabel2;

    public UILabel m_ComfirmButtonLabel;

    public Action<ItemID> clickEvent;

    public UIButton m_ComfirmButton;
   
    public UIButton m_CancelButton;

    public Action<long> onItemSelection;

    public ItemInformationDialog m_ItemInformationDialog;

    List<ItemInfo> items;

    List<InventoryRenderer> m_rendererList = new List<InventoryRenderer>();

    string selectItemText;

    /// <summary>
    /// Index of the current pick in both items and m_rendererList. -1 means nothing is picked yet,
    /// which onItemDetailInfo checks for.
    /// </summary>
    int selextIdx = -1;

    int m_mailNo;

	protected override void Awake()
	{
        m_SubInfoLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChoiceItemLabel);
        m_SubInfoLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicketTip);
        m_ComfirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChoiceFinished);
        // Confirm stays disabled until onClickEvent runs, so onButtonClick reads items[selextIdx]
        // only after a pick.
        m_ComfirmButton.isEnabled = false;
	}

    public void SetData(int itemType ,GradeType itemGrade ,int MailNo,  Action<long> onConfirm)
    {
        string title =string.Empty;
         ItemType itemTypeFromServer = (ItemType)0;
        // Values 0 to 4 choose the accessory type and its title. Any other value leaves the title
        // empty and the type as the zero value of ItemType.
        switch (itemType)
        {
            case 0: 
			title = UIStringDatas.GetStringData(UIStringDatas.StringData.Necklace) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket);
            itemTypeFromServer = ItemType.Necklace;
                break;

            case 1:
			title = UIStringDatas.GetStringData(UIStringDatas.StringData.Ring) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket); 
                itemTypeFromServer = ItemType.Ring;
                break;

            case 2:
			title = UIStringDatas.GetStringData(UIStringDatas.StringData.Bracelet) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket);
                itemTypeFromServer = ItemType.Bracelet;
                break;

            case 3:
			title = UIStringDatas.GetStringData(UIStringDatas.StringData.Belt) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket);
                itemTypeFromServer = ItemType.Belt;
                break;

            case 4:
			title = UIStringDatas.GetStringData(UIStringDatas.StringData.Cloak) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceTicket);
                itemTypeFromServer = ItemType.Cloak;
                break;
        }

        m_TitleLabel.text = title;

        items = new List<ItemInfo>(ItemTable.GetItemList(itemTypeFromServer, itemGrade));

        for (int i = 0; i < items.Count; i ++)
        {
            // One renderer per table item. Its position in m_rendererList matches its index in
            // items, which onClickEvent relies on.
            InventoryRenderer renderer =  Instantiate(m_InventoryRenderer) as InventoryRenderer;

            renderer.name = "InventoryRenderer" +i.ToString("000");

            renderer.transform.parent = m_UiGrid.transform;
            renderer.transform.localScale = new Vector3(0.8f, 0.8f, 1);

            renderer.m_SeletClickEvent += onClickEvent;

            // The index i is handed to the renderer so that a click reports which entry of items
            // it shows.
            renderer.setData(items[i], i);

			m_rendererList.Add(renderer);
        }
        // Lays out all the new children once, after the loop.
        m_UiGrid.Reposition();

        this.onItemSelection = onConfirm;

        this.m_mailNo = MailNo;
    }


    void onClickEvent(int idx)
	{
        // Clears the highlight of the previous pick before marking the new one.
        if (selextIdx > -1)
        {
            m_rendererList[selextIdx].SetSelected(false);
        }

		// The preview renderer gets -1 as its index, unlike the grid renderers.
		m_InventorySeleteRenderer.setData(items[idx], -1);
        
        // The name is kept for the success notice.
        selectItemText = items[idx].Name;

        m_ComfirmButton.isEnabled = true;

        m_rendererList[idx].SetSelected(true);

        selextIdx = idx;
	}

	public void onButtonClick(GameObject obj)
	{
		if (obj == m_ComfirmButton.gameObject)
		{
			AccessoriesSelectRequestPacket reqPacket = new AccessoriesSelectRequestPacket();
			reqPacket.ItemTableID = items[selextIdx].ID;
			reqPacket.MailNO = m_mailNo;

            // The request and reply pair runs in a coroutine on this component, and the reply is
            // handed to onRecieveItemSelectConfirm.
            var client = new PacketBoomerangForGameServer<AccessoriesSelectRequestPacket, AccessoriesSelectConfirmPacket>(reqPacket);

            StartCoroutine(client.Go(this, onRecieveItemSelectConfirm));
		}
		else if (obj == m_CancelButton.gameObject)
		{
            // Cancel skips onItemSelection, so the caller is not told that the mail entry was
            // used.
            Destroy(this.gameObject);
		}
	}

    void onRecieveItemSelectConfirm(AccessoriesSelectConfirmPacket packet)
    {
        // A failed reply does nothing here and leaves the dialog open.
        if(packet.IsSuccess)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(
				0,
				UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                "[EA9841FF]" + selectItemText + "[-]\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceFinished),
                onClose,
                -1f,
                string.Empty,
                false,
                false,
                true);

            // The notice's close callback is onClose, so onItemSelection runs only after the
            // player dismisses the notice.
            Engine.Instance.InventoryManager.AddOrAppendItem(packet.InventoryItem, true);
        }
    }

    void onClose()
    {
        // Reports the stored mail number to the caller before the dialog object is removed.
        onItemSelection(m_mailNo);
        GameObject.Destroy(this.gameObject);
    }

    public void onItemDetailInfo(GameObject obj)
    {
        if(selextIdx < 0)
        {
            return;
        }

        // Builds a temporary InventoryItem only for display. It uses the picked index as its item
        // ID, the table entry's MaxValue, no equip position, and empty option and stack arrays.
        StackItemTableID[] temp = new StackItemTableID[0];

        InventoryItem inventoryItem = new InventoryItem
        (new ItemID(selextIdx), 
         items[selextIdx].ID, 
         (EquipIndex)ServerLibrary.EquipPosition.None, 
         ItemTable.GetItemInfo(items[selextIdx].ID).MaxValue, 0,
         0,
         new DynamicOption[0],
         temp);

        // Places the detail dialog 50 above the grid's parent panel; for example, panel depth 10
        // gives 60. Without a grid the depth falls back to 0.
        int posibleDepth = m_UiGrid != null ? m_UiGrid.transform.parent.GetComponent<UIPanel>().depth + 50 : 0;

        Engine.Instance.UIContainer.CreateStorageItemMoveDialog( inventoryItem , string.Empty , null, true, posibleDepth );

    }

}
