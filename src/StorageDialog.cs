/*
 * Shows the player's storage and bag side by side as two filtered item lists, and lets an item be
 * moved between them. Start builds the top bar and titles, wires the scroll-view click events and
 * opens the first tab of each side. Clicking an item records its ID and opens a single
 * StorageItemMoveDialog, whose MoveItem callback checks capacity and asks the inventory manager to
 * PUT or POP the item. The manager's shared-storage events then line up the tabs on both sides,
 * and Update redraws a side whenever its manager raises its dirty flag. Tab indices, filter types,
 * selected IDs and one-shot scroll-lock flags are shared by all these paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using Assets.Script.Engine;

/// <summary>
/// Both sort-button arrays use the same tab order: 0 weapon gear, 1 defence gear, 2 accessory, 3
/// stack items, 4 costume, 5 pet. The shared-item handlers rely on this to use an index from one
/// side on the other.
/// </summary>
public class StorageDialog : DialogComponent
{
    // ------------------------------------------
    // Instance
    // ------------------------------------------
    #region prefebs
    public TopGoodsBar m_topGoodsBarPrefeb;

    public UIPanel StorageScrollViewPanel;
    public UIPanel InventoryScrollViewPanel;

    /// <summary>
    /// The position of a button in this array becomes m_mainTabIndex. RefreshBagUI shows pets for
    /// any index past 4.
    /// </summary>
    public UIButton[] m_mainSortButtons;
    /// <summary>
    /// The position of a button in this array becomes m_storageTabIndex. RefreshStorageUI maps only
    /// indices 0 to 5 to a list.
    /// </summary>
    public UIButton[] m_storageSortButtons;

    public UILabel m_storageTitleLabel;
    public UILabel m_bagTitleLabel;
    public UILabel m_inventorySizeLabel;
    public UILabel m_storageSizeLabel;

    public UIButton m_inventoryExtentionButton;
    public GameObject m_arrowContainer;

    public StorageItemMoveDialog m_inventoryToStorageDialogPrefab;
    #endregion

    public Action<bool> ShowSystemDialog;
    /// <summary>
    /// Handed to the top goods bar in Start and not called anywhere else in this class.
    /// </summary>
    public Action<int> ShowShopDialog;
    public InventoryRenderer InventoryRenderer;
    public Action<ItemID> ItemSendToStorage;
    public Action<ItemID> ItemSendToInventory;
    public Action<StackInventoryItem> StackItemSendToStorage;
    public Action<StackInventoryItem> StackItemSendToInventory;

    public InventoryScrollView m_storageScrollView;
    public InventoryScrollView m_inventoryScrollView;

    [SerializeField, Header("Drop Down Menu")]
    private DropDownMenu m_storageDropDownMenu;
    [SerializeField]
    private DropDownMenu m_inventoryDropDownMenu;

    private InventoryManager m_inventoryManager;
    private StorageManager m_storageManager;

    /// <summary>
    /// These four lists are reused buffers. Each filter method clears and refills one of them and
    /// returns the field itself, so every call overwrites the contents of the list returned by the
    /// call before.
    /// </summary>
    List<InventoryItem> m_StorageFillteredData = new List<InventoryItem>();
    List<InventoryItem> m_FillteredEquipItem = new List<InventoryItem>();
    List<StackInventoryItem> m_StorageFillteredStackData = new List<StackInventoryItem>();
    List<StackInventoryItem> m_FillteredEquipStackItem = new List<StackInventoryItem>();

    /// <summary>
    /// ItemType.All and StackItemCategory.All let every item through. Each side keeps one filter
    /// for equipment and one for stack items, and a drop-down change updates only the filter that
    /// matches the current tab.
    /// </summary>
    private ItemType m_storageFillterType = ItemType.All;
    private ItemType m_inventoryFillterType = ItemType.All;
    private StackItemCategory m_storageFillterStackType = StackItemCategory.All;
    private StackItemCategory m_inventoryFillterStackType = StackItemCategory.All;

    // move dialog.
    private StorageItemMoveDialog m_inventoryToStorageDialog;

    // ---------------
    private TopGoodsBar m_topGoodsBar;
    /// <summary>
    /// Set by the tab click handlers. A button that is not in the array leaves the previous value
    /// in place.
    /// </summary>
    private int m_mainTabIndex;
    private int m_storageTabIndex;

    /// <summary>
    /// Invalid means nothing is selected. The move methods act on whichever of the equipment ID or
    /// the stack ID is not Invalid.
    /// </summary>
    private ItemID m_storageSelectedItemID = ItemID.Invalid;
    private ItemID m_inventorySelectedItemID = ItemID.Invalid;

    private StackItemTableID m_storageSelectedStackItemID = StackItemTableID.Invalid;
    private StackItemTableID m_inventorySelectedStackItemID = StackItemTableID.Invalid;

    /// <summary>
    /// One-shot flags. A shared-item handler sets one, the next refresh of that side passes it on
    /// as lockPosition, and the refresh then clears it.
    /// </summary>
    private bool m_isLockPositionBag;
    private bool m_isLockPositionStorage;

    // ---------------
    // ------------------------------------------
    // Unity
    // ------------------------------------------
    protected override void Start()
    {
        // perent
        base.Start();

        // The bar is created only once. The close callback passed to it is OnButtonClick, which
        // fades the dialog out.
        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate<TopGoodsBar>(m_topGoodsBarPrefeb);
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.Storage), OnButtonClick, ShowShopDialog, null, TopGoodsBarType.NormalType);
        }

        // title
        m_storageTitleLabel.text = Engine.Instance.PlayerInfo.UserName + " " +   UIStringDatas.GetStringData(UIStringDatas.StringData.Knightage) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.Storage);
        // The storage title combines the user name, while the bag title combines the name of the
        // current player character.
        m_bagTitleLabel.text = Engine.Instance.Player.Name + " " +  UIStringDatas.GetStringData(UIStringDatas.StringData.Bag);

        // Must run before the tab clicks below. Those clicks refresh both lists through
        // m_inventoryManager and m_storageManager, which are assigned in InitializeComponents.
        InitializeComponents();
        // Simulating a click on the first button of each side sets the tab index, builds the
        // drop-down for that tab, clears the selection and fills the list.
        inventoryMainTabButtonClick(m_mainSortButtons[0].gameObject);
        StorageTabButtonClick(m_storageSortButtons[0].gameObject);

        // The manager raises these events when a PUT or POP finishes. The handlers realign the
        // tabs on both sides afterwards.
        Engine.Instance.InventoryManager.OnSharedItemToStorage += OnSharedStorageItem;
        Engine.Instance.InventoryManager.OnSharedStackItemToStorage += OnSharedStorageStackItem;
    }

    protected override void Dispose()
    {
        // Removes the manager subscriptions added in Start and in InitializeComponents.
        base.Dispose();
        Engine.Instance.InventoryManager.OnSharedItemToStorage -= OnSharedStorageItem;
        Engine.Instance.InventoryManager.OnSharedStackItemToStorage -= OnSharedStorageStackItem;
        Engine.Instance.InventoryManager.OnRefreshInventorySize -= SetInventorySize;
    }

    void InitializeComponents()
    {    
        // Caches both managers. Update does nothing until both fields are set.
        m_inventoryManager = Engine.Instance.InventoryManager;
        m_storageManager = Engine.Instance.StorageManager;

        m_storageScrollView.OnInventoryItemClick += SetStorageItemClick;
        m_storageScrollView.OnInventoryStackItemClick += SetStorageStackItemClick;
        m_inventoryScrollView.OnInventoryItemClick += SetInventoryItemClick;
        // Overload resolution picks SetInventoryItemClick(StackItemTableID) here, because the
        // stack click event carries a stack ID.
        m_inventoryScrollView.OnInventoryStackItemClick += SetInventoryItemClick;

        m_inventoryManager.OnRefreshInventorySize += SetInventorySize;
    }

    void Update()
    {
        // Update can run before Start has called InitializeComponents. This guard stops a refresh
        // while the managers are still unset.
        if (m_storageManager == null || m_inventoryManager == null)
            return;

        // The manager's dirty flag is polled every frame. Clearing it right after the refresh
        // means each change is drawn once, not on every frame.
        if(m_storageManager.DirtyFlag == true)
        {
            RefreshStorageUI();
            m_storageManager.ClearDirty();
        }

        if(m_inventoryManager.DirtyFlag == true)
        {
            RefreshBagUI();
            m_inventoryManager.ClearDirty();
        }
    }

    // ------------------------
    public List<InventoryItem> GetFilteredEquipItems(int value)
    {
        ItemCategory category;

        // Maps 0 to 3 to weapon, defence, accessory and costume, and any other value to pet. For
        // example, value 4 or -1 both give ItemCategory.Pet. Equipped items are not removed here;
        // FillteredEquipItem does that.
        if (0 == value)
            category = ItemCategory.WeaponGear;
        else if(1 == value)
            category = ItemCategory.DefenceGear;
        else if (2 == value)
            category = ItemCategory.Accessory;
        else if (3 == value)
            category = ItemCategory.Costume;
        else
            category = ItemCategory.Pet;

        return m_inventoryManager.ExtractItems(category);
    }

    public List<StackInventoryItem> GetFilteredStackItems()
    {
        // Returns all stack items. The category filter is applied later in FillteredEquipItem.
        return m_inventoryManager.ExtractStackItems(StackItemCategory.All);
    }

    // ButtonEvents
    void inventoryMainTabButtonClick(GameObject target)
    {
        for (int i = 0; i < m_mainSortButtons.Length; i++)
        {
            if (target == m_mainSortButtons[i].gameObject)
            {
                m_mainTabIndex = i;
                break;
            }
        }
        // The drop-down is rebuilt for the new tab, but m_inventoryFillterType is not reset here.
        SetInventoryDropDownMenu(m_mainTabIndex);
        m_inventorySelectedItemID = ItemID.Invalid;
        m_inventorySelectedStackItemID = StackItemTableID.Invalid;
        RefreshBagUI();
    }

    void StorageTabButtonClick(GameObject target)
    {
        for (int i = 0; i < m_storageSortButtons.Length; i++)
        {
            if (target == m_storageSortButtons[i].gameObject)
            {
                m_storageTabIndex = i;
                break;
            }
        }
        SetStorageDropDownMenu(m_storageTabIndex);
        m_storageSelectedItemID = ItemID.Invalid;
        m_storageSelectedStackItemID = StackItemTableID.Invalid;
        RefreshStorageUI();
    }

    void SetStorageItemClick(ItemID id)
    {
        // Only one move dialog exists at a time. While it is open, a click is ignored, and the
        // open dialog keeps the item it was given.
        if (m_inventoryToStorageDialog != null)
        {
            return;
        }
        m_storageSelectedItemID = id;
        m_inventoryToStorageDialog = Instantiate<StorageItemMoveDialog>(m_inventoryToStorageDialogPrefab);
        m_inventoryToStorageDialog.transform.parent = transform;
        m_inventoryToStorageDialog.transform.localScale = Vector3.one;
        m_inventoryToStorageDialog.SetData(m_storageManager.GetInventoryItem(m_storageSelectedItemID), false, false, StorageItemMoveDialog.E_ALIGN.Left);
        // StorageToInventory reads m_storageSelectedItemID, which was set just above, when the
        // player confirms the move.
        m_inventoryToStorageDialog.MoveItem += StorageToInventory;
        // The arrows are hidden while the dialog is open and shown again when the dialog disposes.
        m_inventoryToStorageDialog.OnDispose += ArrowContainerShow;
        m_arrowContainer.SetActive(false);
    }

    void SetInventoryItemClick(ItemID id)
    {
        if (m_inventoryToStorageDialog != null)
        {
            return;
        }
        m_inventorySelectedItemID = id;
        m_inventoryToStorageDialog = Instantiate<StorageItemMoveDialog>(m_inventoryToStorageDialogPrefab);
        m_inventoryToStorageDialog.transform.parent = transform;
        m_inventoryToStorageDialog.transform.localScale = Vector3.one;
        // Mirrors the storage click for an equipment item in the bag. The dialog is aligned right
        // and confirming it runs InventoryToStorage.
        m_inventoryToStorageDialog.SetData(m_inventoryManager.GetBagItem(m_inventorySelectedItemID), true, false, StorageItemMoveDialog.E_ALIGN.Right);
        m_inventoryToStorageDialog.MoveItem += InventoryToStorage;
        m_inventoryToStorageDialog.OnDispose += ArrowContainerShow;
        m_arrowContainer.SetActive(false);
    }

    // 스텍 아이템
    void SetStorageStackItemClick(StackItemTableID id)
    {
        if (m_inventoryToStorageDialog != null)
        {
            return;
        }
        m_storageSelectedStackItemID = id;
        m_inventoryToStorageDialog = Instantiate<StorageItemMoveDialog>(m_inventoryToStorageDialogPrefab);
        m_inventoryToStorageDialog.transform.parent = transform;
        m_inventoryToStorageDialog.transform.localScale = Vector3.one;
        // Stack items use the three-argument SetData overload. Confirming runs the same
        // StorageToInventory as equipment, which takes the stack branch because only the stack ID
        // is set.
        m_inventoryToStorageDialog.SetData(m_storageManager.GetStackInventoryItem(m_storageSelectedStackItemID) , false, StorageItemMoveDialog.E_ALIGN.Left);
        m_inventoryToStorageDialog.MoveItem += StorageToInventory;
        m_inventoryToStorageDialog.OnDispose += ArrowContainerShow;
        m_arrowContainer.SetActive(false);
    }

    void ArrowContainerShow()
    {
        m_arrowContainer.SetActive(true);
    }

    /// <summary>
    /// Overload for stack-item clicks in the bag. It is bound to OnInventoryStackItemClick in
    /// InitializeComponents.
    /// </summary>
    void SetInventoryItemClick(StackItemTableID id)
    {
        if (m_inventoryToStorageDialog != null)
        {
            return;
        }
        m_inventorySelectedStackItemID = id;
        m_inventoryToStorageDialog = Instantiate<StorageItemMoveDialog>(m_inventoryToStorageDialogPrefab);
        m_inventoryToStorageDialog.transform.parent = transform;
        m_inventoryToStorageDialog.transform.localScale = Vector3.one;
        m_inventoryToStorageDialog.SetData(m_inventoryManager.GetStackInventoryItem(m_inventorySelectedStackItemID), true, StorageItemMoveDialog.E_ALIGN.Right);
        m_inventoryToStorageDialog.MoveItem += InventoryToStorage;
        m_inventoryToStorageDialog.OnDispose += ArrowContainerShow;
        m_arrowContainer.SetActive(false);
    }

    void OnButtonClick()
    {
        fadeOutEffect();
    }

    void InventoryToStorage()
    {
        // After a successful equipment request both bag IDs are reset, so the stack branch below
        // does not also fire in the same call.
        if (m_inventorySelectedItemID != ItemID.Invalid)
        {
            // When the check fails, the capacity notice is shown and the method returns. The
            // selected ID stays set.
            if (IsValidateTranslateToStorage(m_inventorySelectedItemID) == false)
            {
                Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.SystemDialogNotice),
                                                               UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                               UIStringDatas.GetStringData(UIStringDatas.StringData.InventoryChargeNotice),
                                                               null);
                return;
            }

            Engine.Instance.InventoryManager.ReqSharedStorageItem(m_inventorySelectedItemID, SharedStorageType.PUT);
            m_inventorySelectedItemID = ItemID.Invalid;
            m_inventorySelectedStackItemID = StackItemTableID.Invalid;
        }
        if(m_inventorySelectedStackItemID != StackItemTableID.Invalid)
        {
            StackInventoryItem stackitem = m_inventoryManager.GetStackInventoryItem(m_inventorySelectedStackItemID);
            // A stack of 1 is requested at once with a count of 1. A stack of, say, 5 opens a
            // count dialog, and the chosen count reaches InventoryToStorageStackItem. The
            // selection stays set until that callback runs.
            if (1 == stackitem.Count)
            {
                InventoryToStorageStackItem(1);
            }
            else
            {
                Engine.Instance.UIContainer.CreateCountEventDialog(false,
                    stackitem,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.StorageTitle),
                    InventoryToStorageStackItem,
                    true);
            }
        }
    }

    /// <summary>
    /// Called directly or as the count dialog's callback. It sends the chosen count with PUT and
    /// then clears both bag selections.
    /// </summary>
    void InventoryToStorageStackItem(int count)
    {
        Engine.Instance.InventoryManager.ReqSharedStorageStackItem(m_inventorySelectedStackItemID, count, SharedStorageType.PUT);
        m_inventorySelectedItemID = ItemID.Invalid;
        m_inventorySelectedStackItemID = StackItemTableID.Invalid;
    }

    void StorageToInventory()
    {
        // Mirror of InventoryToStorage in the other direction. It checks room in the bag and then
        // asks for POP from storage.
        if (m_storageSelectedItemID != ItemID.Invalid)
        {
            if (IsValidateTranslateToInventory(m_storageSelectedItemID) == false)
            {
                Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.SystemDialogNotice),
                                                               UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                               UIStringDatas.GetStringData(UIStringDatas.StringData.InventoryChargeNotice),
                                                               null);
                return;
            }

            Engine.Instance.InventoryManager.ReqSharedStorageItem(m_storageSelectedItemID, SharedStorageType.POP);
            m_storageSelectedItemID = ItemID.Invalid;
            m_storageSelectedStackItemID = StackItemTableID.Invalid;
        }
        if(m_storageSelectedStackItemID != StackItemTableID.Invalid)
        {
            StackInventoryItem stackitem = m_storageManager.GetStackInventoryItem(m_storageSelectedStackItemID);
            if (1 == stackitem.Count)
            {
                StorageToInventoryStackItem(1);
            }
            else
            {
                Engine.Instance.UIContainer.CreateCountEventDialog(false,
                    stackitem,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.StorageTitle),
                    StorageToInventoryStackItem ,
                    false);
            }
        }
    }

    /// <summary>
    /// Checks for a free slot in the bag. Pets are counted against a separate pet capacity. For
    /// example, 48 of 50 slots used returns true, while 50 of 50 returns false. An ID not found in
    /// storage also returns false, so the caller shows the same capacity notice.
    /// </summary>
    private bool IsValidateTranslateToInventory(ItemID id)
    {
        InventoryItem item = Engine.Instance.StorageManager.GetInventoryItem(id);
        if (item == null)
        {
            return false;
        }

        int total = 0;
        int maxTotal = 0;
        if (item.Info.Type == ItemType.Pet)
        {       
             total = Engine.Instance.InventoryManager.PetItemCountInBag;
             maxTotal = Engine.Instance.InventoryManager.TotalPetInventoryCount;
        }
        else
        {
             total = Engine.Instance.InventoryManager.ItemCountInBag;
             maxTotal = Engine.Instance.InventoryManager.TotalInventoryCount;
        }

        if (total < maxTotal)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks for room in storage. The storage limit is only the default count from the formula
    /// table, pet or normal, with no expansion term. Equal to the limit already counts as full.
    /// </summary>
    private bool IsValidateTranslateToStorage(ItemID id)
    {
        InventoryItem item = Engine.Instance.InventoryManager.GetBagItem(id);

        if (item == null)
        {
            return false;
        }

        int total = 0;
        int maxTotal = 0;
        if(item.Info.Type == ItemType.Pet)
        {
            total = Engine.Instance.StorageManager.GetTotalPetCount;
            maxTotal = ((FormulaTable.Get(FormulaDataTitle.Default_Pet_Inventory_Count))).Value;
        }
        else
        {
            total = Engine.Instance.StorageManager.GetTotalCount;
            maxTotal = ((FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count))).Value;
        }

        if (total < maxTotal)
        {
            return true;
        }

        return false;
    }

    void StorageToInventoryStackItem(int count)
    {
        Engine.Instance.InventoryManager.ReqSharedStorageStackItem(m_storageSelectedStackItemID, count, SharedStorageType.POP);
        m_storageSelectedItemID = ItemID.Invalid;
        m_storageSelectedStackItemID = StackItemTableID.Invalid;
    }

    // ------------------------

    public void RefreshBagUI()
    {
        bool lockPosition = false;
        if(m_isLockPositionBag == true)
        {
            lockPosition = true;
        }
        
        // Bag tabs 0 to 2 map straight to categories 0 to 2. Tab 3 is stack items, tab 4 uses
        // GetFilteredEquipItems(3) for costume, and any other index falls through to pet.
        if (m_mainTabIndex == 0)
        {
            List<InventoryItem> equipItems = GetFilteredEquipItems(0);
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }

        else if (m_mainTabIndex == 1)
        {
            List<InventoryItem> equipItems = GetFilteredEquipItems(1);
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }
        else if (m_mainTabIndex == 2)
        {
            List<InventoryItem> equipItems = GetFilteredEquipItems(2);
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }
        else if(m_mainTabIndex == 3)
        {
            List<StackInventoryItem> equipItems = GetFilteredStackItems();
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }
        else if(m_mainTabIndex ==4)
        {
            List<InventoryItem> equipItems = GetFilteredEquipItems(3);
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }
        else
        {
            List<InventoryItem> equipItems = GetFilteredEquipItems(4);
            m_inventoryScrollView.setInventoryData(FillteredEquipItem(equipItems), lockPosition);
        }      

        // The size label is updated on every bag refresh as well as when the manager signals a
        // size change.
        SetInventorySize();
        // Consumes the one-shot lock, so only the refresh right after a move keeps the scroll
        // position.
        m_isLockPositionBag = false;       
    }

    /// <summary>
    /// The parameter lets this method match the OnRefreshInventorySize event. Its value is not
    /// read.
    /// </summary>
    private void SetInventorySize(ExpansionType expansionType = ExpansionType.EXPANSION_TYPE_ITEM)
    {
        int totalCount = Engine.Instance.InventoryManager.ItemCountInBag;
        int totalMaxCount = Engine.Instance.InventoryManager.TotalInventoryCount;
        // This is the largest capacity reachable: default count + maximum expansions × slots per
        // expansion. For example, 50 + 5 × 10 = 100. The extension button turns off once the
        // current capacity reaches this value.
        int extentionMax = (FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count)).Value + (FormulaTable.Get(FormulaDataTitle.Max_Inventory_Expansion_Count)).Value * (FormulaTable.Get(FormulaDataTitle.Inventory_Add_Count)).Value;

        // The label always shows the non-pet bag counters, whichever tab is open.
        m_inventorySizeLabel.text = totalCount + " / " + totalMaxCount;
        m_inventoryExtentionButton.isEnabled = (totalMaxCount < extentionMax) ? true : false;
    }

    public void ExtendsInventorySize()
    {
        m_inventoryManager.OnExtentInventorySize();
    }

    /// <summary>
    /// Equipped items are always left out of the bag list. The remaining items pass if the filter
    /// is All or matches the item's table type.
    /// </summary>
    List<InventoryItem> FillteredEquipItem(List<InventoryItem> datas)
    {
        m_FillteredEquipItem.Clear();
        for (int i = 0; i < datas.Count; ++i)
        {
            if(datas[i].IsEquip == false )
            {
                ItemInfo info = ItemTable.GetItemInfo(datas[i].ItemTableID);
                if(m_inventoryFillterType == ItemType.All)
                {
                    m_FillteredEquipItem.Add(datas[i]);
                }
                else if(m_inventoryFillterType == info.Type)
                {
                    m_FillteredEquipItem.Add(datas[i]);
                }
            }
        }
        return m_FillteredEquipItem;
    }

    List<StackInventoryItem> FillteredEquipItem(List<StackInventoryItem> datas)
    {
        m_FillteredEquipStackItem.Clear();
        // Stack items currently set as the equipped potion or special potion pack are left out of
        // the bag list. The rest go through the category filter.
        StackItemTableID potionPack = Engine.Instance.InventoryManager.EquipPotionItem;
        StackItemTableID specialPotionPack = Engine.Instance.InventoryManager.EquipSpecialPotionItem;
        for(int i = 0; i < datas.Count; ++i)
        {
            if(datas[i].StackItemTableID != potionPack && datas[i].StackItemTableID != specialPotionPack)
            {
                StackItemInfo info = StackItemTable.GetInfo(datas[i].StackItemTableID);
                if(info.ShouldShow(m_inventoryFillterStackType))
                {
                    m_FillteredEquipStackItem.Add(datas[i]);
                }
            }
        }

        return m_FillteredEquipStackItem;
    }

    public void RefreshStorageUI()
    {
        bool lockPosition = false;
        if (m_isLockPositionStorage == true)
        {
            lockPosition = true;
        }

        if (m_storageTabIndex == 0)
        {
            // Storage tabs 0 to 5 each pick one source list. Any other index leaves the list as it
            // was, but the size label below is still updated.
            List<InventoryItem> data = m_storageManager.GetInventoryItem(ItemCategory.WeaponGear);
            m_storageScrollView.setInventoryData(StorageFillteredType(data), lockPosition);
        }
        else if (m_storageTabIndex == 1)
        {
            List<InventoryItem> data = m_storageManager.GetInventoryItem(ItemCategory.DefenceGear);
            m_storageScrollView.setInventoryData(StorageFillteredType(data), lockPosition);
        }
        else if (m_storageTabIndex == 2)
        {
            List<InventoryItem> data = m_storageManager.GetInventoryItem(ItemCategory.Accessory);
            m_storageScrollView.setInventoryData(StorageFillteredType(data), lockPosition);
        }
        else if (m_storageTabIndex == 3)
        {
            m_storageScrollView.setInventoryData(StorageFillteredType(m_storageManager.GetStackInventoryItems()), lockPosition);
        }
        else if (m_storageTabIndex == 4)
        {
            List<InventoryItem> data = m_storageManager.GetInventoryItem(ItemCategory.Costume);
            m_storageScrollView.setInventoryData(StorageFillteredType(data), lockPosition);
        }
        else if (m_storageTabIndex == 5)
        {
            List<InventoryItem> data = m_storageManager.GetInventoryItem(ItemCategory.Pet);
            m_storageScrollView.setInventoryData(StorageFillteredType(data), lockPosition);
        }

        // The pet tab shows the stored pet count against the default pet capacity. Every other tab
        // shows the general count against the default inventory count.
        if (m_storageTabIndex == 5)
        {
            m_storageSizeLabel.text = Engine.Instance.StorageManager.GetTotalPetCount + "/" + ((FormulaTable.Get(FormulaDataTitle.Default_Pet_Inventory_Count))).Value;
        }
        else
        {
            m_storageSizeLabel.text = Engine.Instance.StorageManager.GetTotalCount + "/" + ((FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count))).Value;
        }

        m_isLockPositionStorage = false;
    }

    // delegates
    void OnSharedStorageItem(SharedStorageType sharedType)
    {
        // POP means an item came out of storage. Switching the bag to the tab with the same index
        // as the storage tab lets the moved item show in the bag. The storage scroll position is
        // locked for the next storage refresh.
        m_storageSelectedItemID = ItemID.Invalid;
        if (sharedType == SharedStorageType.POP)
        {
            // m_storageTabIndex is used as an index into m_mainSortButtons. This depends on both
            // arrays sharing the same tab order and length.
            inventoryMainTabButtonClick(m_mainSortButtons[m_storageTabIndex].gameObject);
            UIToggle toggle = m_mainSortButtons[m_storageTabIndex].GetComponent<UIToggle>();
            if(toggle != null)
            {
                toggle.value = true;
            }
            // This is set after the bag tab click, so the bag refresh made by that click does not
            // consume it.
            m_isLockPositionStorage = true;
        }
        else
        {
            // PUT means an item went into storage. The bag is redrawn at once with its scroll
            // position kept, and the storage side switches to the bag's tab.
            m_isLockPositionBag = true;
            RefreshBagUI();

            StorageTabButtonClick(m_storageSortButtons[m_mainTabIndex].gameObject);
            UIToggle toggle = m_storageSortButtons[m_mainTabIndex].GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = true;
            }
        }
    }

    void OnSharedStorageStackItem(SharedStorageType sharedType)
    {
        m_storageSelectedStackItemID = StackItemTableID.Invalid;
        if (sharedType == SharedStorageType.POP)
        {
            // The stack version sets the storage lock before switching the bag tab. That tab click
            // refreshes only the bag, so the lock still waits for the next storage refresh.
            m_isLockPositionStorage = true;
            inventoryMainTabButtonClick(m_mainSortButtons[m_storageTabIndex].gameObject);
            UIToggle toggle = m_mainSortButtons[m_storageTabIndex].GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = true;
            }
        }
        else
        {
            m_isLockPositionBag = true;
            RefreshBagUI();

            StorageTabButtonClick(m_storageSortButtons[m_mainTabIndex].gameObject);
            UIToggle toggle =  m_storageSortButtons[m_mainTabIndex].GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = true;
            }
        }
    }

    private void SetStorageDropDownMenu(int tabIndex)
    {
        // The handler is added only when none is attached, so switching tabs many times does not
        // stack duplicate subscriptions.
        if (m_storageDropDownMenu.OnDropDownChange == null)
        {
            m_storageDropDownMenu.OnDropDownChange += OnStorageFillterButton;
        }

        m_storageDropDownMenu.ClearScrollView();
        m_storageDropDownMenu.UnusedList = true;
        m_storageDropDownMenu.UsePanelDepth = true;
        // The option strings depend on the tab, so an option index means different filters on
        // different tabs.
        m_storageDropDownMenu.SetData(UIDefines.GetDropDownMenuString(tabIndex), true);
    }

    private void SetInventoryDropDownMenu(int tabIndex)
    {
        if (m_inventoryDropDownMenu.OnDropDownChange == null)
        {
            m_inventoryDropDownMenu.OnDropDownChange += OnInventoryFillterButton;
        }

        m_inventoryDropDownMenu.ClearScrollView();
        m_inventoryDropDownMenu.UnusedList = true;
        m_inventoryDropDownMenu.UsePanelDepth = true;
        m_inventoryDropDownMenu.SetData(UIDefines.GetDropDownMenuString(tabIndex), true);
    }

    List<InventoryItem> StorageFillteredType(List<InventoryItem> datas)
    {
        m_StorageFillteredData.Clear();
        for (int i = 0; i < datas.Count; ++i)
        {
            ItemInfo info = ItemTable.GetItemInfo(datas[i].ItemTableID);
            if (m_storageFillterType == ItemType.All)
            {
                m_StorageFillteredData.Add(datas[i]);
            }
            else if (m_storageFillterType == info.Type)
            {
                m_StorageFillteredData.Add(datas[i]);
            }
        }
        return m_StorageFillteredData;
    }

    /// <summary>
    /// Stack items are tested with ShouldShow against the storage stack category. Unlike the bag
    /// version, no equipped potion is excluded.
    /// </summary>
    List<StackInventoryItem> StorageFillteredType(List<StackInventoryItem> datas)
    {
        m_StorageFillteredStackData.Clear();
        for (int i = 0; i < datas.Count; ++i)
        {
            StackItemInfo info = StackItemTable.GetInfo(datas[i].StackItemTableID);
            if (info.ShouldShow(m_storageFillterStackType))
            {
                m_StorageFillteredStackData.Add(datas[i]);
            }
        }
        return m_StorageFillteredStackData;
    }

    public void OnStorageFillterButton(int index)
    {
        // On the stack tab the option index maps to a stack category. On other tabs, the tab and
        // option index together map to an ItemType. The other filter keeps its last value.
        if(m_storageTabIndex == 3)
        {
            m_storageFillterStackType = UIDefines.GetDropDownMenuStackItemtype(index);
        }
        else
        {
            m_storageFillterType = UIDefines.GetDropDownMenuItemtype(m_storageTabIndex, index);
        }
        RefreshStorageUI();
    }

    public void OnInventoryFillterButton(int index)
    {
        // Same mapping as the storage drop-down, applied to the bag's tab and filters, followed by
        // a bag refresh.
        if(m_mainTabIndex == 3)
        {
            m_inventoryFillterStackType = UIDefines.GetDropDownMenuStackItemtype(index);
        }
        else
        {
            m_inventoryFillterType = UIDefines.GetDropDownMenuItemtype(m_mainTabIndex, index);
        }
        RefreshBagUI();
    }
}
