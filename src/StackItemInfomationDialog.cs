/*
 * Shows the details of one stack item in a dialog and turns its buttons into inventory, forge,
 * storage and crafting requests. Start fills the button labels with localized strings. SetData
 * must run before any click: it stores the item and the use callback, creates the item renderer on
 * first use, picks the option text and calls SetButtons, which decides from the item's table info
 * and the player and scene state which buttons show and which are enabled. OnButtonClick sends the
 * clicked GameObject to the matching action and then fades the dialog out. The storage-move path
 * instead returns early and fades out only after its count dialog sends the move request.
 */
using System;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

public class StackItemInfomationDialog : DialogComponent
{
    public UILabel m_titleLabel;
    public UILabel m_itemDescLabel;

    public InventoryRenderer m_inventoryItemRendererPrefeb;
    public UILabel m_sellButtonLabel;
    public UILabel m_equipPotionLabel;
    public UILabel m_useButtonLabel;
    public UILabel m_runeUpgradeButtonLabel;
    public UILabel m_runeChangeButtonLabel;
    public UILabel m_itemOptionLabel;

    public UIButton m_runeUpgradeButton;
    public UIButton m_runeChangeButton;
    public UIButton m_closeButton;
    public UIButton m_equipPotionButton;
    public UIButton m_useButton;
    public UIButton m_sellButton;
    public UIButton m_unEquipPotionButton;
    public UIButton m_StorageMoveButton;
    public UILabel m_StorageMoveLabel;
    public UIButton m_makingButton;
    public UILabel m_makingButtonLabel;

    public GameObject m_posGameObject;
    public GameObject m_container;
    public GameObject m_runeUpgradeEventObject;
    public GameObject m_runeChangeEventObject;

    /// <summary>
    /// Created lazily by the first SetData call and reused by every later call on this dialog.
    /// </summary>
    private InventoryRenderer m_stackItemRenderer;
    /// <summary>
    /// Supplied by the caller of SetData and run by the Use button; when null, a Use click only
    /// closes the dialog.
    /// </summary>
    private Action<StackInventoryItem> m_useAction;
    private StackInventoryItem m_stackItem;

    // Rune
    public Action<bool, StackInventoryItem> OnRuneUpgrade;
    /// <summary>
    /// Called with the item's ProducedId when the making button is clicked; when null, the click
    /// only closes the dialog.
    /// </summary>
    public Action<int> OnCreateMakingDialog;

    protected override void Start()
    {
        base.Start();
        // The title label is used without a null check, so it must be assigned; the other labels
        // below are optional.
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.StackItemTitle);
        if (m_sellButtonLabel != null)
        {
            m_sellButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Sell);
        }

        if (m_equipPotionLabel != null)
        {
            m_equipPotionLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NowEquip);
        }

        if (m_useButtonLabel != null)
        {
            m_useButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Use);
        }

        if (m_runeUpgradeButtonLabel != null)
        {
            m_runeUpgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RuneUpgrade);
        }

        if (m_runeChangeButtonLabel != null)
        {
            m_runeChangeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RuneCompose);
        }

        if (m_unEquipPotionButton != null)
        {
            // Takes the first UILabel found under the unequip button, so the button must have one
            // or this line throws.
            UILabel label = m_unEquipPotionButton.gameObject.GetComponentInChildren<UILabel>();
            label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UnEquip);
        }

        if(m_StorageMoveLabel != null)
        {
            m_StorageMoveLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToStorage);
        }

        if(m_makingButtonLabel != null)
        {
            m_makingButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle);
        }
    }

    public void SetData(StackInventoryItem stackItem, Action<StackInventoryItem> useAction)
    {
        // On the first call the renderer is parented under the container at unit scale and placed
        // at the marker object's local position.
        if (m_stackItemRenderer == null)
        {
            m_stackItemRenderer = GameObject.Instantiate(m_inventoryItemRendererPrefeb) as InventoryRenderer;
            m_stackItemRenderer.transform.parent = m_container.transform;
            m_stackItemRenderer.transform.localScale = Vector3.one;
            m_stackItemRenderer.transform.localPosition = m_posGameObject.transform.localPosition;
        }
        m_stackItem = stackItem;
        m_stackItemRenderer.setData(stackItem, null);
        m_useAction = useAction;

        // Runes, special runes and seal stones show their unique option text with values appended;
        // all other items show the plain description. Both go through Util.TrimAll.
        if(m_stackItem.Info.StackItemType == StackItemType.Rune ||
            m_stackItem.Info.StackItemType == StackItemType.SpecialRune ||
            m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone)
        {
            m_itemOptionLabel.text = Util.TrimAll(stackItem.Info.UniqueOption.GetDescAppendValue());
        }
        else
        {
            m_itemOptionLabel.text = Util.TrimAll(stackItem.Info.ItemDesc);    
        }
        
        SetButtons();
    }

    private void SetButtons()
    {
        if (m_sellButton != null)
        {
            // A price of -1 marks an item that cannot be sold, so the sell button is hidden.
            m_sellButton.gameObject.SetActive(m_stackItem.Info.Price != -1);
        }

        if (m_runeChangeButton != null)
        {
            // Because && binds tighter than ||, this reads (Rune category and Rune type) or
            // SealStone category. A SpecialRune in the Rune category therefore hides the button.
            m_runeChangeButton.gameObject.SetActive(
                m_stackItem.Info.StackItemCategory == StackItemCategory.Rune &&
                m_stackItem.Info.StackItemType == StackItemType.Rune ||
                m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone);

            // Without a gacha entry (GachaID -1) the button stays visible but cannot be pressed.
            m_runeChangeButton.isEnabled = (m_stackItem.Info.GachaID == -1) ? false : true;

            if (m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone)
            {
                // Seal stones lose the button's EventBadge component and event object. The
                // component is destroyed, so it stays gone for later items shown in this same
                // dialog instance.
                UnityEngine.Object.Destroy(m_runeChangeButton.transform.GetComponent<EventBadge>());
                m_runeChangeEventObject.SetActive(false);
            }
        }

        if (m_runeUpgradeButton != null)
        {
            // Shown only for items that are not SpecialRune, are in the Rune or SealStone category
            // and have a grade below Ep.
            m_runeUpgradeButton.gameObject.SetActive(m_stackItem.Info.StackItemType != StackItemType.SpecialRune &&
                (m_stackItem.Info.StackItemCategory == StackItemCategory.Rune ||
                m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone) &&
                m_stackItem.Info.Grade < RarityType.Ep);

            // An UpgradeStackItemTableID of -1 means there is no upgrade target, so the button is
            // shown but disabled.
            m_runeUpgradeButton.isEnabled = (m_stackItem.Info.UpgradeStackItemTableID == -1) ? false : true;

            if (m_stackItem.Info.StackItemType == StackItemType.SpecialRune ||
                m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone)
            {
                UnityEngine.Object.Destroy(m_runeUpgradeButton.transform.GetComponent<EventBadge>());
                m_runeUpgradeEventObject.SetActive(false);
            }
        }


        if (m_equipPotionButton != null)
        {
            m_equipPotionButton.gameObject.SetActive(m_stackItem.Info.StackItemType == StackItemType.Potion || m_stackItem.Info.StackItemType == StackItemType.SpecialPotion);
        }

        if (m_useButton != null)
        {
            // Only Buff items and LevelChangePotion items get a Use button.
            bool isUsable = m_stackItem.Info.StackItemType == StackItemType.Buff || m_stackItem.Info.StackItemType == StackItemType.LevelChangePotion;
            m_useButton.gameObject.SetActive(isUsable);

            if(m_stackItem.Info.StackItemType == StackItemType.LevelChangePotion)
            {
                // A level-change potion cannot be used once either the raw level reaches the class
                // level cap or the guardian level reaches the guardian cap, both read from
                // FormulaTable.
                if(Engine.Instance.PlayerInfo.Level.RawValue >= FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value ||
                    Engine.Instance.PlayerInfo.Level.GuardianValue >= FormulaTable.Get(FormulaDataTitle.Max_Class_GuardianLevel).Value)
                {
                    m_useButton.isEnabled = false;
                }
            }
        }

        if(m_makingButton != null)
        {
            // Items with a positive ProducedId get a making button, but it is enabled only in the
            // Village and Camp scenes.
            m_makingButton.gameObject.SetActive(m_stackItem.Info.ProducedId > 0);
            m_makingButton.isEnabled = Engine.Instance.SceneLogicType == SceneLogicType.Village || Engine.Instance.SceneLogicType == SceneLogicType.Camp;
        }
    }

    public void OnButtonClick(GameObject target)
    {
        // Each branch checks that the button exists and then compares GameObjects; the first match
        // wins. A target that matches no button still falls through to the fade-out at the end.
        if (m_sellButton != null && target == m_sellButton.gameObject)
        {
            // Opens a count dialog; the count the player picks is passed to SellItem.
            Engine.Instance.UIContainer.CreateCountEventDialog(true, m_stackItem, UIStringDatas.GetStringData(UIStringDatas.StringData.Sell), SellItem);
        }
        else if (m_equipPotionButton != null && target == m_equipPotionButton.gameObject)
        {
            Engine.Instance.InventoryManager.ReqEquipStackItem(m_stackItem);
        }
        else if (m_useButton != null && target == m_useButton.gameObject)
        {
            if (m_useAction != null)
            {
                m_useAction(m_stackItem);
            }
        }
        else if (m_runeUpgradeButton != null && target == m_runeUpgradeButton.gameObject)
        {
            ForgeMenuAction forgeMenu = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            forgeMenu.Execute(ForgeMenuDialogType.RuneUpgrade, m_stackItem);
        }
        else if (m_runeChangeButton != null && target == m_runeChangeButton.gameObject)
        {
            ForgeMenuAction forgeMenu = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            forgeMenu.Execute(ForgeMenuDialogType.RuneCompose, m_stackItem);
        }
        else if (m_unEquipPotionButton != null && target == m_unEquipPotionButton.gameObject)
        {
            Engine.Instance.InventoryManager.ReqUnEquipStackItem(m_stackItem);
        }
        else if(m_StorageMoveButton != null && target == m_StorageMoveButton.gameObject)
        {
            // The first storage move ever made only shows a notice and stops; later clicks go on
            // to the move.
            if (IsShowFirstStorageMvoeNotice() == true)
            {
                return;
            }
            else
            {
                onSetStorageItemInfo();
                return;
            }
        }
        else if(m_makingButton != null && target == m_makingButton.gameObject)
        {
            if(OnCreateMakingDialog != null)
            {
                OnCreateMakingDialog(m_stackItem.Info.ProducedId);
            }
        }

        // Closes the dialog on every path except the storage move, which returns before this line.
        fadeOutEffect(0f);
    }

    private void SellItem(int count)
    {
        // Selling a level-change potion first asks for confirmation; the delegate keeps the chosen
        // count and sends the sell request only when confirmed.
        if (m_stackItem.Info.StackItemType == StackItemType.LevelChangePotion)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0,
                UIStringDatas.GetStringData(UIStringDatas.StringData.System),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Jumpingpotionsellingnotice),
                delegate
                {
                    Engine.Instance.InventoryManager.ReqSellStackItem(m_stackItem, count);
                });
        }
        else
        {
            Engine.Instance.InventoryManager.ReqSellStackItem(m_stackItem, count);
        }
    }

    private void OnForgeMenuClick(int index, ItemID targetID)
    {
        ForgeMenuAction forgeMenu = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
        // The index is cast straight to ForgeMenuDialogType without a range check, so callers must
        // pass a valid enum value.
        forgeMenu.Execute((ForgeMenuDialogType)index, m_stackItem);
    }

    #region Storage Move
    /// <summary>
    /// Returns true only while the stored flag is unset. It sets and saves the flag before showing
    /// the notice, so later calls return false at once.
    /// </summary>
    private bool IsShowFirstStorageMvoeNotice()
    {
        if (LocalDataContainer.StorageMoveState)
        {
            return false;
        }
        LocalDataContainer.StorageMoveState = true;
        LocalDataContainer.SaveData();
        
        Engine.Instance.UIContainer.CreatePassTicketNoticeDialog();
        return true;
    }

    private void onSetStorageItemInfo()
    {
        // If the storage data is already loaded the move goes on directly; otherwise it requests
        // the storage info and continues in the callback.
        if (Engine.Instance.StorageManager.StorageFilled)
        {
            onMoveStackItem();
        }
        else
        {
            Engine.Instance.StorageManager.ReqStorageInfo(() => onMoveStackItem());
        }
    }

    private void onMoveStackItem()
    {
        // An item whose table ID is Invalid gets no dialog, and the click does nothing.
        StackItemTableID tableID = m_stackItem.StackItemTableID;
        if (tableID != StackItemTableID.Invalid)
        {
            // Looks up the inventory's current entry for this table ID, so the count dialog works
            // with the live stack rather than the item passed to SetData.
            StackInventoryItem item = Engine.Instance.InventoryManager.GetStackInventoryItem(tableID);
            Engine.Instance.UIContainer.CreateCountEventDialog(false, item, UIStringDatas.GetStringData(UIStringDatas.StringData.StorageTitle), onSendMoveStackItemPacket, true);
        }
    }

    private void onSendMoveStackItemPacket(int count)
    {
        // Puts the chosen count of this item into shared storage (PUT), then closes the dialog
        // that was left open by the early return in OnButtonClick.
        Engine.Instance.InventoryManager.ReqSharedStorageStackItem(m_stackItem.StackItemTableID, count, SharedStorageType.PUT);
        fadeOutEffect(0f);
    }
    #endregion
}
