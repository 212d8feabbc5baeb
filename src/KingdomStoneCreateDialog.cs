/*
 * Runs a kingdom-stone dialog with two modes chosen in SetData: creating a stone from five gear
 * pieces, or levelling an existing stone with stackable materials. In create mode, clicking a
 * listed gear item places it into a slot by item type; each change re-sums the preview experience
 * and rebuilds the list. The create button opens a confirm popup, and a conversion request goes to
 * the game server. In upgrade mode, press, slider and tap callbacks on owned-material renderers
 * edit m_selectedMaterialItems. Each edit refreshes the selected grid, the level and experience
 * preview, and the gold cost before a level-up request is sent. A successful reply updates the
 * game state and fades the dialog out, and the fade then destroys it.
 */
#region

using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using ServerLibrary.Packets.KingdomStone;
using UnityEngine;

#endregion

public class KingdomStoneCreateDialog : MonoBehaviour
{
    [HeaderAttribute("공통")]
    public UILabel m_shopMiniButton1Label;
    public UIButton m_shopMiniButton0;
    public UIButton m_shopMiniButton1;

    public UIButton m_closeButton;
    public UIButton m_tipButton;

    public GameObject m_createRightContainer;
    public GameObject m_upgradeRightContainer;

    public GameObject m_createContainer;
    public GameObject m_upgradeContainer;

    /// <summary>
    /// Declared as the slot count, but Awake loops over a literal 5 and the other loops use
    /// m_createEquipSlots.Length.
    /// </summary>
    private const int m_equipSlotCount = 5;

    [HeaderAttribute("킹덤스톤 정보")]
    public UITextureLoaderFromAssetBundle m_iconTexture;
    public UITextureLoaderFromAssetBundle m_kingdomstoneInfo;
    public UILabel m_kingdomStoneTitleLabel;
    public UILabel m_kingdomStoneInfoLabel;
    public UILabel m_expLabel;
    public UILabel m_kingdomStoneLevelLabel;
    public KingdomStoneGradeDialog m_kingdomStonrGradeDialogPrefeb;
    
    public UIButton m_levelInfoButton;
    
    public UIProgressBar m_expProgressBar;
    public UIProgressBar m_nextExpProgressBar;

    /// <summary>
    /// Created on first use by CreateKingdomStoneLevelInfoDialog and reused on later clicks.
    /// </summary>
    private KingdomStoneGradeDialog m_kingdomstoneGradeInfoDialog = null;

    [HeaderAttribute("우측 보유한 제작 재료")]
    public UIWrapContentEx m_uiWrapContentExForCreate;
    public UILabel m_noHaveItem;
    public GameObject m_createNoHaveObject;

    [HeaderAttribute("좌측 선택한 제작 재료")]
    public InventoryEquipSlot m_InventoryEquipSlotPrefeb;
    public UILabel m_setInfoTipLabel;
    public UIButton m_createConfirmButton;

    [HeaderAttribute("우측 보유한 승급 재료")]
    public MaterialItemRenderer m_ownedMaterialItemRendererPrefab;
    public UIScrollView m_uiScrollViewForOwnMaterial;
    public UIGrid m_uiGridForOwnMaterial;
    public GameObject m_noHaveUpgradeMaterial;

    [HeaderAttribute("좌측 선택한 승급 재료")]
    public MaterialItemRenderer m_selectedMaterialItemRendererPrefab;
    public UIScrollView m_uiScrollViewForSelectedMaterial;
    public UIGrid m_uiGridForSelectedMaterial;

    [SerializeField] private UISprite m_changeCostType;
    [SerializeField] private UILabel m_changeCostLabel;
    public UIButton m_changeConfirmButton;

    /// <summary>
    /// Set in SetData: true while the player has no level above zero for this stone, which selects
    /// create mode over upgrade mode.
    /// </summary>
    private bool m_isCreateNew;

    public UILabel m_noHaveUpgradeMaterialLabel;
    
    private KingdomStoneTableInfo m_selectedKingdomStone;
    /// <summary>
    /// Holds the stone's current level and experience; every experience and preview calculation
    /// reads it, so SetData must assign it first.
    /// </summary>
    private KingdomStoneInfo m_kingdomStoneInfo;

    /// <summary>
    /// Elements are structs stored in an array, so fields must be assigned through
    /// m_createEquipSlots[index]; assigning to a local copy would be lost.
    /// </summary>
    [Serializable]
    public struct EquipSlot
    {
        public GameObject pos;
        public GameObject minus;
        public InventoryEquipSlot renderer { get; set; }
        public InventoryItem equippedItem { get; set; }
    }

    /// <summary>
    /// Indexed by GetOblationSlotIndex: 0 helmet, 1 armor, 2 glove, 3 boots, 4 weapon; creation
    /// needs all five equippedItem entries filled.
    /// </summary>
    public EquipSlot[] m_createEquipSlots;
    /// <summary>
    /// Pool of owned-material renderers that only grows; entries beyond the current data are hidden
    /// rather than destroyed.
    /// </summary>
    private readonly List<MaterialItemRenderer> m_upgradeMaterialRenderers = new List<MaterialItemRenderer>();

    /// <summary>
    /// Materials chosen for the next level-up, one entry per stack table id. An entry clamped down
    /// to zero stays in the list; only RemoveAllSelectedMaterial drops entries.
    /// </summary>
    private readonly List<StackInventoryItem> m_selectedMaterialItems = new List<StackInventoryItem>();
    /// <summary>
    /// The owned material last pressed. OnPressOwnedMaterial uses it to run the highlight and cap
    /// setup only when the pressed material changes.
    /// </summary>
    private StackInventoryItem m_selectedUpgradeMaterialItem;
    private ItemID m_selectedMaterialItem;

    /// <summary>
    /// Stays at -1 until SetData reads the formula table, so the previews are meaningful only after
    /// SetData.
    /// </summary>
    private int m_maxUpgradeLevel = -1;
    /// <summary>
    /// Recomputed on every preview; false once the previewed level reaches m_maxUpgradeLevel, which
    /// blocks further presses and taps.
    /// </summary>
    private bool m_isCanUpgrade = true;

    public Action OnMissionUpdate;
    public Action DataChange;

    /// <summary>
    /// Builds the five slot renderers once, before any SetData call, so m_createEquipSlots needs at
    /// least five configured entries.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < 5; i++)
        {
            InitEquipSlot(i);
        }

        m_kingdomstoneInfo.SetTextureName("kingdom_00");
    }

    /// <summary>
    /// Instantiates a slot renderer under the create container at the designer-placed position of
    /// slot index and shows it empty with its minus marker hidden.
    /// </summary>
    void InitEquipSlot(int index)
    {
        var renderer = (GameObject.Instantiate(m_InventoryEquipSlotPrefeb)) as InventoryEquipSlot;
        renderer.transform.parent = m_createContainer.transform;
        renderer.transform.localScale = Vector3.one;
        renderer.transform.localPosition = m_createEquipSlots[index].pos.transform.localPosition;
        renderer.InventoryEquipedIndex = index;
        renderer.EmptyData();

        m_createEquipSlots[index].minus.SetActive(false);
        m_createEquipSlots[index].renderer = renderer;
    }

    void Start()
    {
    }

    /// <summary>
    /// Call once per opening. Steps run in order because UpdateNextLevelData, reached through
    /// SetSelectedItemData or SetItemLevelData, reads m_maxUpgradeLevel and m_kingdomStoneInfo.
    /// </summary>
    public void SetData(KingdomStoneTableInfo tableInfo)
    {
        m_maxUpgradeLevel = FormulaTable.Get(FormulaDataTitle.Max_KingdomStone_Level).Value;

        m_selectedKingdomStone = tableInfo;
        m_kingdomStoneInfo = Engine.Instance.KingdomStoneManager.GetInfo(tableInfo.KingdomStoneID);
        // A stone with no level entry, or only entries at level 0, counts as new.
        m_isCreateNew = IsCreateNewKingdomstone(tableInfo.KingdomStoneID);

        m_createContainer.gameObject.SetActive(m_isCreateNew);
        m_upgradeContainer.gameObject.SetActive(!m_isCreateNew);

        m_createRightContainer.SetActive(m_isCreateNew);
        m_upgradeRightContainer.SetActive(!m_isCreateNew);

        if (m_isCreateNew)
        {
            SetSelectedItemData();
            m_setInfoTipLabel.text = tableInfo.NeedSetName + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.NeedMythGradeSet);

            m_shopMiniButton0.gameObject.SetActive(true);
            m_shopMiniButton1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyWeaponItem);
        }
        else
        {
            GetAccessoryAndCloakItems();
            m_shopMiniButton0.gameObject.SetActive(false);
            m_shopMiniButton1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyAccessory);
            SetItemLevelData();
        }

        m_iconTexture.SetTextureName(tableInfo.IconURL);
        m_kingdomStoneTitleLabel.text = tableInfo.Name;
        
        // Runs in both modes; in create mode m_selectedMaterialItems is normally empty, so the
        // cost shows "0" and the upgrade button is disabled.
        CalcUpgradeCost();
    }

    /// <summary>
    /// Returns false as soon as any entry for this id has a level above zero; an empty level array
    /// means create mode.
    /// </summary>
    bool IsCreateNewKingdomstone(int kingdomstoneId)
    {
        var datas = Engine.Instance.PlayerInfo.KingdomStoneLevelInfos;
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].KingdomStoneID == kingdomstoneId)
            {
                if (datas[i].Level.RawValue > 0)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fills slot renderers from the equipped items and adds up the experience each item grants,
    /// looked up by region id and item level. The sum is passed to UpdateNextLevelData as a
    /// preview. The available list is then rebuilt without the chosen items, and creation is
    /// enabled only when every slot holds an item.
    /// </summary>
    void SetSelectedItemData()
    {
        int exp = 0;

        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null) continue;

            // ResetSlot is handed to the slot renderer as its remove callback.
            m_createEquipSlots[i].renderer.SetData(m_createEquipSlots[i].equippedItem.Info,
                (int) m_createEquipSlots[i].equippedItem.Level, ResetSlot);

            m_createEquipSlots[i].minus.SetActive(true);


            var itemLevelKey = new ItemLevelKey(m_createEquipSlots[i].equippedItem.Info.RegionID,
                m_createEquipSlots[i].equippedItem.Level);

            var itemLevelInfo = ItemLevelTable.GetItemLevelInfo(itemLevelKey);

            exp += itemLevelInfo.KingdomStoneExp;
        }

        UpdateNextLevelData(exp);
        GetCreateMaterials();
        m_createConfirmButton.isEnabled = IsPossibleCreation();
    }

    /// <summary>
    /// Clears one slot and redraws everything, so the removed item returns to the available list
    /// through GetCreateMaterials.
    /// </summary>
    public void ResetSlot(int itemIndex)
    {
        var index = itemIndex;
        m_createEquipSlots[index].equippedItem = null;
        m_createEquipSlots[index].renderer.EmptyData();
        m_createEquipSlots[index].minus.SetActive(false);

        SetSelectedItemData();
    }

    /// <summary>
    /// Create-mode list binding. An empty list hides the active wrap renderers and shows a hint
    /// naming the required set; otherwise the wrap content is rebound to the data.
    /// </summary>
    public void SetInventoryData(List<InventoryItem> data)
    {
        if (data.Count == 0)
        {
            ResetRenderer();
            m_createNoHaveObject.SetActive(true);
            m_noHaveUpgradeMaterial.SetActive(false);
            m_noHaveItem.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NeedMythGradeSetTip, m_selectedKingdomStone.NeedSetName);
        }
        else
        {
            m_createNoHaveObject.SetActive(false);
            m_noHaveUpgradeMaterial.SetActive(false);
            m_uiWrapContentExForCreate.onInitializeItem = OnInitializeInventoryItem;
            m_uiWrapContentExForCreate.SetDatas(data, false);
        }
    }

    /// <summary>
    /// Hides the active wrap-content rows only; the wrap content's data is left as it was.
    /// </summary>
    private void ResetRenderer()
    {
        var activeRenderers = m_uiWrapContentExForCreate.GetActiveRenderers();
        if (activeRenderers == null || activeRenderers.Count <= 0) return;

        for (int i = 0; i < activeRenderers.Count; i++)
        {
            activeRenderers[i].gameObject.SetActive(false);
        }
    }

    #region 제작 재료 
    protected virtual void OnInitializeInventoryItem(GameObject go, int wrapIndex, int realIndex, object data)
    {
        var rd = go.GetComponent<InventoryRenderer>();
        rd.setData(data as InventoryItem, InventoryClick);
    }

    /// <summary>
    /// Lists the gear that can be offered for this stone: items with the same stone id, not heir
    /// equipment, not grade X, not worn, and not already in a slot.
    /// </summary>
    void GetCreateMaterials()
    {
        // 킹덤스톤에 등록되어 있는 아이템들을 가져옴.
        var equipItemInfos = new List<InventoryItem>();
        var items = Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Gear);

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Info.KingdomStoneID != m_selectedKingdomStone.KingdomStoneID) continue;
            if (items[i].Info.NativeCategory == ItemCategory.HeirEquip) continue;
            if (items[i].Info.Grade == GradeType.X) continue;
            if (items[i].IsEquip == true) continue;
            // The slot check compares ItemTableID, so another copy of an already-slotted item is
            // hidden from the list as well.
            if (IsSelectedItemForCreation(items[i]) == false)
            {
                equipItemInfos.Add(items[i]);
            }
        }

        SetInventoryData(equipItemInfos);
    }

    bool IsSelectedItemForCreation(InventoryItem item)
    {
        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null) continue;

            if (m_createEquipSlots[i].equippedItem.ItemTableID == item.ItemTableID) return true;
        }

        return false;
    }

    /// <summary>
    /// Click callback from list rows; the ItemID is stored first because SetOblationSlot reads it
    /// from the field.
    /// </summary>
    protected void InventoryClick(ItemID value)
    {
        m_selectedMaterialItem = value;
        SetOblationSlot();
    }

    /// <summary>
    /// True only when all slots hold an item; an empty slot array would also return true.
    /// </summary>
    bool IsPossibleCreation()
    {
        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null) return false;
        }

        return true;
    }

    /// <summary>
    /// Looks the item up in the bag and puts it in the slot for its type, replacing any item
    /// already there. The replaced item then reappears in the list when SetSelectedItemData
    /// rebuilds it.
    /// </summary>
    private void SetOblationSlot()
    {
        InventoryManager inventoryManager = Engine.Instance.InventoryManager;
        InventoryItem item = inventoryManager.GetBagItem(m_selectedMaterialItem);
        int index = GetOblationSlotIndex(item.Info.Type);

        // 아이템 타입 예외 처리
        if (index >= m_createEquipSlots.Length)
        {
            Util.DevLog("킹덤스톤 제작 아이템 장착 포지션 정보를 찾을 수 없음.");
            return;
        }

        // 제작 슬롯에 장착.
        m_createEquipSlots[index].equippedItem = item;

        SetSelectedItemData();
    }

    /// <summary>
    /// Maps equipment type to slot index; any other type falls back to slot 0.
    /// </summary>
    int GetOblationSlotIndex(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Helmet:
                return 0;
            case ItemType.Armor:
                return 1;
            case ItemType.Glove:
                return 2;
            case ItemType.Boots:
                return 3;
            case ItemType.Weapon:
                return 4;
        }

        return 0;
    }
    #endregion

    #region 승급 재료 
    /// <summary>
    /// Upgrade-mode copy of the owned material stacks, refilled by GetAccessoryAndCloakItems.
    /// RemainMaterialItemCount writes the counts left after a level-up back into it.
    /// </summary>
    List<StackInventoryItem> stackInventoryData;
    /// <summary>
    /// Builds the owned-material list from KingdomMaterial stacks, sorted by grade. It also serves
    /// as the shop-dialog callback, which reloads the list after a purchase.
    /// </summary>
    void GetAccessoryAndCloakItems()
    {
        StackInventoryItem[] data = Engine.Instance.InventoryManager.ExtractStackItems(StackItemType.KingdomMaterial);
        stackInventoryData = new List<StackInventoryItem>();

        // 보유 재료가 없다면
        if (data.Length == 0)
        {
            m_noHaveUpgradeMaterial.SetActive(true);
            m_createNoHaveObject.SetActive(false);
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            // Legend 이상은 재료에서 제외
            if(data[i].Info.Grade < GradeType.X)
                stackInventoryData.Add(new StackInventoryItem(data[i].StackItemTableID, data[i].Count));
        }

        stackInventoryData.Sort(CompareGrade);

        SetInventoryData(stackInventoryData);
    }

    /// <summary>
    /// Sorts in descending grade so higher grades come first; equal grades compare as 0, and
    /// List.Sort does not keep their original order.
    /// </summary>
    private int CompareGrade(StackInventoryItem x, StackInventoryItem y)
    {
        if (x.Info.Grade > y.Info.Grade)
        {
            return -1;
        }
        else if (x.Info.Grade < y.Info.Grade)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Overload for stack materials; a List&lt;StackInventoryItem&gt; resolves here because
    /// List&lt;T&gt; is invariant and cannot bind to the List&lt;InventoryItem&gt; overload.
    /// </summary>
    private void SetInventoryData(IList<StackInventoryItem> data)
    {
        m_createNoHaveObject.SetActive(false);
        m_noHaveUpgradeMaterial.SetActive(false);

        // Example: 3 pooled renderers and 5 materials creates 2 more; with 7 pooled and 5
        // materials, the last 2 are hidden.
        if (m_upgradeMaterialRenderers.Count < data.Count)
        {
            // 부족한 재료 렌더러를 생성한다.
            var count = data.Count - m_upgradeMaterialRenderers.Count;
            for (int i = 0; i < count; i++)
            {
                var renderer = GameObject.Instantiate(m_ownedMaterialItemRendererPrefab) as MaterialItemRenderer;
                renderer.transform.parent = m_uiGridForOwnMaterial.transform;
                renderer.transform.localScale = new Vector3(0.81f, 0.81f, 1f);
                renderer.transform.localPosition = Vector3.zero;
                renderer.OnPressRepeatDelegate += OnPressOwnedMaterial;
                renderer.RemoveMaterialEvent += OnRemoveUpgadeMaterial;
                renderer.OnCountEventFromSlider += SetMaterialCountBySlider;

                // Cumulative level thresholds are given only when a renderer is created, so pooled
                // renderers keep the values from their creation.
                renderer.SetLevelupExps(GetLevelupNeedExps());
                m_upgradeMaterialRenderers.Add(renderer);
            }
        }

        for (int i = 0; i < m_upgradeMaterialRenderers.Count; i++)
        {
            var renderer = m_upgradeMaterialRenderers[i];
            if (i < data.Count)
            {
                renderer.setData(data[i], OnClickUpgradeMaterial, true);
                renderer.gameObject.SetActive(true);
            }
            else
            {
                renderer.gameObject.SetActive(false);
            }
        }

        m_uiGridForOwnMaterial.Reposition();
        m_uiScrollViewForOwnMaterial.ResetPosition();
    }

    /// <summary>
    /// Linear search of the owned pool by stack table id; returns null when nothing matches.
    /// </summary>
    MaterialItemRenderer GetOwnedMaterialRenderer(StackItemTableID stackItemTableId)
    {
        for (int i = 0; i < m_upgradeMaterialRenderers.Count; i++)
        {
            if (m_upgradeMaterialRenderers[i].m_stackTableID == stackItemTableId)
            {
                return m_upgradeMaterialRenderers[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Tap handler. It acts only when a different material was pressed before, and only while a
    /// level-up is still possible.
    /// </summary>
    private void OnClickUpgradeMaterial(StackItemTableID ownedMaterialID)
    {
        // The tap's press (OnPressOwnedMaterial) has picked the unit of the material it selected.
        if (m_selectedUpgradeMaterialItem == null || m_selectedUpgradeMaterialItem.StackItemTableID == ownedMaterialID) return;
        if (m_isCanUpgrade == false) return;

        var renderer = GetOwnedMaterialRenderer(ownedMaterialID);
        renderer.DecreaseCountWithBase();
    }

    private void OnRemoveUpgadeMaterial(StackInventoryItem ownedMaterial)
    {
        var renderer = GetOwnedMaterialRenderer(ownedMaterial.StackItemTableID);
        renderer.IncreaseCountWithBase();
    }

    /// <summary>
    /// Slider callback: compares the slider count with the current selection and turns the
    /// difference into an add or a remove. Example: 2 selected, slider at 5, adds 3; slider at 1
    /// removes 1; equal counts do nothing. With no entry yet, the full slider count is added.
    /// </summary>
    private void SetMaterialCountBySlider(StackInventoryItem selectedMaterial, int changedMaterialCount)
    {
        StackInventoryItem itemInfo = null;
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == selectedMaterial.StackItemTableID)
            {
                itemInfo = m_selectedMaterialItems[i];
                break;
            }
        }

        if (itemInfo == null || itemInfo.Count < changedMaterialCount)
        {
            var addCount = itemInfo == null ? changedMaterialCount : changedMaterialCount - itemInfo.Count;
            AddUpgradeMaterial(selectedMaterial.StackItemTableID, addCount, selectedMaterial.Count);
        }
        else if (itemInfo.Count > changedMaterialCount)
        {
            RemoveUpgradeMaterial(selectedMaterial, (itemInfo.Count - changedMaterialCount));
        }
    }

    /// <summary>
    /// Finds or creates the selected entry and clamps the new count to 0..maxCount. It then
    /// refreshes the selected grid and recalculates the cost. CalcUpgradeCost runs last, so its
    /// gold check sets the button's final state.
    /// </summary>
    private void AddUpgradeMaterial(StackItemTableID materialId, int deltaCount, int maxCount)
    {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume);
        StackInventoryItem selectedMaterial = null;
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == materialId)
            {
                selectedMaterial = m_selectedMaterialItems[i];
                break;
            }
        }

        if(selectedMaterial == null)
        {
            selectedMaterial = new StackInventoryItem(materialId, 0);
            m_selectedMaterialItems.Add(selectedMaterial);
        }

        selectedMaterial.Count = Mathf.Clamp(selectedMaterial.Count + deltaCount, 0, maxCount);

        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == materialId)
            {
                SetSelectedMaterials(m_selectedMaterialItems[i]);
                break;
            }
        }

        CalcUpgradeCost();
    }

    /// <summary>
    /// Mirror of AddUpgradeMaterial with the count clamped to the owned count; the entry is
    /// expected to exist already.
    /// </summary>
    private void RemoveUpgradeMaterial(StackInventoryItem ownedMaterial, int deltaCount)
    {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume);
        StackInventoryItem selectedMaterial = null;
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == ownedMaterial.StackItemTableID)
            {
                selectedMaterial = m_selectedMaterialItems[i];
                break;
            }
        }

        selectedMaterial.Count = Mathf.Clamp(selectedMaterial.Count - deltaCount, 0, ownedMaterial.Count);
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID != ownedMaterial.StackItemTableID) continue;

            SetSelectedMaterials(m_selectedMaterialItems[i]);
            break;
        }

        CalcUpgradeCost();
    }

    /// <summary>
    /// Sums ItemUpgradeGold times count over the selected materials. Example: 3 units at 1500 gold
    /// shows "4,500".
    /// </summary>
    private void CalcUpgradeCost()
    {
        int upgradeCost = 0;
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            var material = m_selectedMaterialItems[i];

            if (material.Info.ItemUpgradeGold > 0)
            {
                upgradeCost += (material.Info.ItemUpgradeGold * material.Count);
            }
        }

        // The "##,###" format prints nothing for zero, hence the explicit "0".
        m_changeCostLabel.text = upgradeCost > 0 ? upgradeCost.ToString("##,###") : "0";

        var isHaveItem = m_selectedMaterialItems.Count > 0;
        var isEnabled = Engine.Instance.InventoryManager.CurrentGold.RawValue >= upgradeCost;
        // Enabled only with at least one selected entry, zero-count entries included, and enough
        // gold for the total.
        m_changeConfirmButton.isEnabled = isHaveItem && isEnabled;
    }

    /// <summary>
    /// With no renderer in the selected grid for this material, the whole grid is rebuilt;
    /// otherwise only that renderer's count and the layout are updated.
    /// </summary>
    private void SetSelectedMaterials(StackInventoryItem material)
    {
        var renderer = GetSelectedUpgradeMaterialRenderer(material.StackItemTableID);
        if (renderer == null)
        {
            CreateSelectedMaterialRenderer();
        }
        else
        {
            renderer.SetBaseCount(material.Count);
            m_uiGridForSelectedMaterial.Reposition();
            SetItemLevelData();
        }
    }

    /// <summary>
    /// Scans the selected grid's children by stack table id; returns null when none matches.
    /// </summary>
    private MaterialItemRenderer GetSelectedUpgradeMaterialRenderer(StackItemTableID materialId)
    {
        var children = m_uiGridForSelectedMaterial.GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            var renderer = (MaterialItemRenderer)children[i].GetComponent<MaterialItemRenderer>();
            if (renderer.m_stackTableID == materialId)
            {
                return renderer;
            }
        }
        return null;
    }

    /// <summary>
    /// Syncs the selected grid with m_selectedMaterialItems by index: reuses existing children,
    /// instantiates missing ones, and destroys extra children from the end. Reposition and scroll
    /// reset run only when children were added or removed.
    /// </summary>
    private void CreateSelectedMaterialRenderer()
    {
        bool needReposition = false;
        var children = m_uiGridForSelectedMaterial.GetChildList();
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            MaterialItemRenderer renderer;
            if (children.Count <= i)
            {
                renderer = GameObject.Instantiate(m_selectedMaterialItemRendererPrefab) as MaterialItemRenderer;
                renderer.transform.parent = m_uiGridForSelectedMaterial.transform;
                renderer.transform.localPosition = Vector3.zero;
                renderer.transform.localScale = Vector3.one;
                needReposition = true;
            }
            else
            {
                renderer = m_uiGridForSelectedMaterial.GetChild(i).GetComponent<MaterialItemRenderer>();
            }

            renderer.setData(m_selectedMaterialItems[i], OnClickSelectedMaterial, true);
            renderer.m_minusSprite.SetActive(true);
        }

        for (int i = children.Count - 1; i >= m_selectedMaterialItems.Count; i--)
        {
            Destroy(m_uiGridForSelectedMaterial.GetChild(i).gameObject);
            needReposition = true;
        }

        if (needReposition)
        {
            m_uiGridForSelectedMaterial.Reposition();
            m_uiScrollViewForSelectedMaterial.ResetPosition();
        }

        // The "no material selected" label shows only when the list is empty.
        m_noHaveUpgradeMaterialLabel.gameObject.SetActive(m_selectedMaterialItems.Count == 0);

        SetItemLevelData();
    }

    /// <summary>
    /// Tapping a selected material removes it entirely. Clearing m_selectedUpgradeMaterialItem
    /// makes the next press run the highlight and cap setup again, and all owned renderers are
    /// unhighlighted.
    /// </summary>
    private void OnClickSelectedMaterial(StackItemTableID materialId)
    {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume);
        m_selectedUpgradeMaterialItem = null;
        RemoveAllSelectedMaterial(materialId);

        CreateSelectedMaterialRenderer();

        ResetOwnedMaterialRendererState();
    }

    private void ResetOwnedMaterialRendererState()
    {
        for (int i = 0; i < m_upgradeMaterialRenderers.Count; i++)
        {
            m_upgradeMaterialRenderers[i].SetSelected(false, true);
        }
    }

    /// <summary>
    /// Removes the first entry with this id, resets the owned renderer's count and recalculates the
    /// cost.
    /// </summary>
    private void RemoveAllSelectedMaterial(StackItemTableID materialId)
    {
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == materialId)
            {
                m_selectedMaterialItems.RemoveAt(i);
                break;
            }
        }

        var renderer = GetOwnedMaterialRenderer(materialId);
        if (renderer != null)
        {
            renderer.ResetCount();
        }

        CalcUpgradeCost();
    }

    /// <summary>
    /// Repeat-press handler on an owned material. Each press calls DecreaseCountWithBase; the
    /// highlight and level-up cap are set only when the pressed material differs from the previous
    /// one.
    /// </summary>
    protected void OnPressOwnedMaterial(StackInventoryItem item)
    {
        if (m_isCanUpgrade == false) return;

        var upgradeMaterial = GetOwnedMaterialRenderer(item.StackItemTableID);

        if (upgradeMaterial != null)
            upgradeMaterial.DecreaseCountWithBase();

        if (m_selectedUpgradeMaterialItem == null || m_selectedUpgradeMaterialItem.StackItemTableID != item.StackItemTableID)
        {
            SetSelectedUpgradeMaterialRenderer(item);
        }

        m_selectedUpgradeMaterialItem = item;
    }

    /// <summary>
    /// Highlights only the renderer matching item, and only while upgrading is possible; that
    /// renderer gets its cap and slider position.
    /// </summary>
    private void SetSelectedUpgradeMaterialRenderer(StackInventoryItem item)
    {
        for (int i = 0; i < m_upgradeMaterialRenderers.Count; i++)
        {
            m_upgradeMaterialRenderers[i].SetSelected(m_upgradeMaterialRenderers[i].m_stackTableID == item.StackItemTableID && m_isCanUpgrade, true);
            if (m_upgradeMaterialRenderers[i].m_stackTableID == item.StackItemTableID && m_isCanUpgrade)
            {
                m_upgradeMaterialRenderers[i].LevelUpMaxCount = GetMaxCountBySelectedMaterial(item);
                m_upgradeMaterialRenderers[i].SetSliderValuePos();
            }
        }
    }

    /// <summary>
    /// Caps how many units of item are useful: experience still needed to max level, minus what the
    /// other selected materials give, divided by this item's experience and rounded up. Example:
    /// 450 needed, others give 200, item gives 100: 250/100 = 2 with remainder 50, so 3. The result
    /// is lowered to the owned count.
    /// </summary>
    private int GetMaxCountBySelectedMaterial(StackInventoryItem item)
    {
        int maxCount = -1;
        var totalExp = GetNeedTotalExp();
        int baseOwnedMaterialExp = 0;
        for (int i = 0; i < m_selectedMaterialItems.Count; i++)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == item.StackItemTableID) continue;
            baseOwnedMaterialExp += m_selectedMaterialItems[i].Info.KingdomStoneExp * m_selectedMaterialItems[i].Count;
        }

        var needExp = totalExp - baseOwnedMaterialExp;

        var isExistMod = needExp % item.Info.KingdomStoneExp > 0;

        maxCount = isExistMod ? needExp / item.Info.KingdomStoneExp + 1 : needExp / item.Info.KingdomStoneExp;

        if (item.Count < maxCount)
            maxCount = item.Count;

        return maxCount;
    }

    /// <summary>
    /// Experience from the current state to the end of NextExps. Example: NextExps [100,200,300],
    /// level 1 with 50 exp: (200-50) + 300 = 450.
    /// </summary>
    private int GetNeedTotalExp()
    {
        var tkingdomStoneInfo =
            KingdomStoneTable.GetInfo(m_selectedKingdomStone.KingdomStoneID);
        int haveExp = m_kingdomStoneInfo.ItemExp.RawValue;
        int haveLevel = (int)m_kingdomStoneInfo.ItemLevel.RawValue;
        
        int totalExp = Mathf.Max(0, tkingdomStoneInfo.NextExps[haveLevel] - haveExp);

        for (int i = haveLevel + 1; i < tkingdomStoneInfo.NextExps.Length; i++)
        {
            totalExp += tkingdomStoneInfo.NextExps[i];
        }

        return Mathf.Max(0, totalExp);
    }

    /// <summary>
    /// Cumulative experience needed to reach each next level. Example: NextExps [100,200,300],
    /// level 1, 50 exp: starts at -50, then 150, then 450, giving [150, 450].
    /// </summary>
    private List<int> GetLevelupNeedExps()
    {
        KingdomStoneTableInfo tkingdomStoneInfo =
            KingdomStoneTable.GetInfo(m_selectedKingdomStone.KingdomStoneID);
        int haveLevel = (int) m_kingdomStoneInfo.ItemLevel.RawValue;
        int totalExp = -m_kingdomStoneInfo.ItemExp.RawValue;
        List<int> needTotalExps = new List<int>();
        for (int i = haveLevel; i < tkingdomStoneInfo.NextExps.Length; i++)
        {
            totalExp += tkingdomStoneInfo.NextExps[i];
            needTotalExps.Add(totalExp);
        }

        return needTotalExps;
    }

    /// <summary>
    /// Adds up the experience of all selected materials for the preview and enables the confirm
    /// button by count alone.
    /// </summary>
    private void SetItemLevelData()
    {
        // 경험치 재료의 총 경험치 값을 구하는 부분.
        int materialSum = 0;
        if (m_selectedMaterialItems != null)
        {
            for (int i = 0; i < m_selectedMaterialItems.Count; i++)
            {
                int sum = m_selectedMaterialItems[i].Info.KingdomStoneExp * m_selectedMaterialItems[i].Count;
                materialSum += sum;
            }
        }

        UpdateNextLevelData(materialSum);

        if (m_selectedMaterialItems != null)
        {
            m_changeConfirmButton.isEnabled = m_selectedMaterialItems.Count > 0;
        }
    }

    /// <summary>
    /// Previews the level reached after adding materialSum to the current experience. Each
    /// threshold in NextExps is subtracted in turn while enough remains, stopping at a -1 entry.
    /// Example: level 1, 50 exp, 300 from materials, NextExps [100,200,300]: 350 pays 200 to reach
    /// level 2, and 150 of 300 is left, so the bar shows half.
    /// </summary>
    private void UpdateNextLevelData(int materialSum)
    {
        int reOwnedExp = m_kingdomStoneInfo.ItemExp.RawValue;

        var tkingdomStoneInfo =
            KingdomStoneTable.GetInfo(m_selectedKingdomStone.KingdomStoneID);
        
        // An invalid level is treated as 0 so the table lookups start at the first entry.
        var reOwnedLevel = m_kingdomStoneInfo.ItemLevel == ItemLevel.Invalid ? 0 : m_kingdomStoneInfo.ItemLevel.RawValue;

        var totalSum = reOwnedExp + materialSum;

        // 결과 레벨
        var resultLevel = reOwnedLevel;

        int currentLevel = (int)reOwnedLevel;

        m_expProgressBar.value = resultLevel < m_maxUpgradeLevel
            ? (float)reOwnedExp / tkingdomStoneInfo.NextExps[currentLevel]
            : 1f;

        for (int i = currentLevel; i < tkingdomStoneInfo.NextExps.Length; i++)
        {
            if (tkingdomStoneInfo.NextExps[i] == -1) break;

            if (totalSum >= tkingdomStoneInfo.NextExps[i])
            {
                // 레벨업 처리
                resultLevel++;
                totalSum -= tkingdomStoneInfo.NextExps[i];
                // Any level gained in the preview empties the current-experience bar, leaving the
                // next bar to show progress.
                m_expProgressBar.value = 0f;
            }
            else
            {
                break;
            }
        }

        m_isCanUpgrade = resultLevel < m_maxUpgradeLevel;

        // At the cap, maxExp is the leftover sum, making the rate 1.
        var maxExp = m_isCanUpgrade ? tkingdomStoneInfo.NextExps[resultLevel] : totalSum;
        var expRate = (float) totalSum / maxExp;

        // Subtracting 0.005 keeps "00.00" from rounding up. Example: 99.999 becomes 99.994 and
        // shows "99.99", not "100.00".
        double radio = expRate*100f - 0.005;
        if (radio < 0)
            radio = 0;
        m_expLabel.text = m_isCanUpgrade
            ? radio.ToString("00.00") + "%"
            : "MAX";

        m_nextExpProgressBar.value = m_isCanUpgrade ? expRate : 1f;
        string levelUpText = resultLevel > 0 ? " : Lv." + resultLevel : string.Empty;

        m_kingdomStoneLevelLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomstoneLevel) + levelUpText;

        // Level 0 previews the option of level 1.
        var tartgetLevel = resultLevel > 0 ? new ItemLevel((sbyte)resultLevel) : new ItemLevel(1);
        OptionTableInfo optionInfo = OptionTable.GetInfo(tkingdomStoneInfo.GetOption(tartgetLevel));

        m_kingdomStoneInfoLabel.text = optionInfo.GetDesc(1) + " : " + optionInfo.GetValue(1);

        if (!m_isCanUpgrade)
        {
            m_kingdomStoneLevelLabel.text += " (MAX)";

            if (m_expProgressBar.value > 0)
                m_nextExpProgressBar.value = 0f;
        }
    }
    #endregion

    #region 팝업 공통 
    /// <summary>
    /// Dispatches by comparing the clicked GameObject with each known button; anything else is
    /// ignored.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        if (target == m_createConfirmButton.gameObject)
        {
            OnCreateKingdomStone();
        }
        else if (target == m_changeConfirmButton.gameObject)
        {
            // 킹덤스톤 승급 요청.
            SendRequestLevelUp();
        }
        else if (target == m_levelInfoButton.gameObject)
        {
            CreateKingdomStoneLevelInfoDialog(m_selectedKingdomStone);
        }
        else if (target == m_closeButton.gameObject)
        {
            FadeOutEffect();
        }
        else if (target == m_shopMiniButton1.gameObject)
        {
            GoShopMiniDialog();
        }
    }

    void GoShopMiniDialog()
    {
        Engine.Instance.UIContainer.CreateShopMiniDialog(LinkShopInfo.ShopLinkType.Kingdomstone,
            UIStringDatas.GetStringData(UIStringDatas.StringData.BuyAccessory), GetAccessoryAndCloakItems);
    }

    /// <summary>
    /// Parented to this dialog, so Unity destroys it together with the dialog.
    /// </summary>
    void CreateKingdomStoneLevelInfoDialog(KingdomStoneTableInfo info)
    {
        if(m_kingdomstoneGradeInfoDialog == null)
        {
            m_kingdomstoneGradeInfoDialog = GameObject.Instantiate(m_kingdomStonrGradeDialogPrefeb) as KingdomStoneGradeDialog;
            m_kingdomstoneGradeInfoDialog.transform.parent = this.transform;
            m_kingdomstoneGradeInfoDialog.transform.localScale = Vector3.one;
            m_kingdomstoneGradeInfoDialog.transform.localPosition = Vector3.zero;
        }
        m_kingdomstoneGradeInfoDialog.SetData(info);
    }
    #endregion

    #region 승급 처리. 
    /// <summary>
    /// Sends every selected entry, including entries at zero count. The reply is handled by a
    /// coroutine on this component, so it stops if the dialog is destroyed first.
    /// </summary>
    private void SendRequestLevelUp()
    {
        var packet = new KingdomStoneLevelupRequest2Packet();
        packet._KingdomStoneID = m_selectedKingdomStone.KingdomStoneID;
        packet._StackInventoryItem = m_selectedMaterialItems.ToArray();

        var boomerang = new PacketBoomerangForGameServer<KingdomStoneLevelupRequest2Packet, KingdomStoneLevelupConfirm2Packet>(packet);
        StartCoroutine(boomerang.Go(this, RecieveConfirmLevelUp));
    }

    /// <summary>
    /// On failure the dialog stays open unchanged. On success, remaining counts are saved, a growth
    /// dialog opens for any stone whose level or experience changed, and the server updates are
    /// applied before the fade.
    /// </summary>
    private void RecieveConfirmLevelUp(KingdomStoneLevelupConfirm2Packet packet)
    {
        if (!packet.IsSuccess)
        {
            return;
        }

        RemainMaterialItemCount();

        // 레벨업 연출.
        foreach (var item in packet._ClientUpdaterNotifyPacket._KingdomStoneInfos)
        {
            var info = Engine.Instance.KingdomStoneManager.GetInfo(item.KingdomStoneID);
            if (info.ItemLevel != item.ItemLevel || info.ItemExp != item.ItemExp)
            {
                KingdomStoneTableInfo tableInfo = KingdomStoneTable.GetInfo(m_selectedKingdomStone.KingdomStoneID);

                float beforeDotExp = KingdomStoneTable.GetItemLevelDotExp(info);
                float afterDotExp = KingdomStoneTable.GetItemLevelDotExp(item);

                Engine.Instance.UIContainer.CreateGrownSuccessDialog(tableInfo, (int) item.ItemLevel.RawValue,
                        afterDotExp, beforeDotExp);
            }
        }

        DataChange();
        ClientDataUpdater.ClientDataUpdate(packet._ClientUpdaterNotifyPacket);

        if (OnMissionUpdate != null)
            OnMissionUpdate();

        FadeOutEffect();
    }

    /// <summary>
    /// Copies each owned renderer's current stack count back into stackInventoryData.
    /// </summary>
    void RemainMaterialItemCount()
    {
        for (int i = 0; i < stackInventoryData.Count; i++)
        {
            var renderer = GetOwnedMaterialRenderer(stackInventoryData[i].StackItemTableID);
            if (renderer != null)
            {
                var remainItemCount = renderer.GetStackItemCount;
                stackInventoryData[i].Count = remainItemCount;
            }
        }
    }
    #endregion

    #region 제작 처리. 
    /// <summary>
    /// Opens a confirm popup with the five slotted items; the conversion request is sent only from
    /// that popup's callback.
    /// </summary>
    private void OnCreateKingdomStone()
    {
        var requestItems = GetRequestConversionInventoryItems();

        Engine.Instance.UIContainer.CreateKingdomeStoneCreatePopupDialog(requestItems, m_selectedKingdomStone.Name, RequestConversionKingdomStone);
    }

    private void RequestConversionKingdomStone()
    {
        var packet = new KingdomStoneConversionRequestPacket(m_selectedKingdomStone.KingdomStoneID);
        packet.ItemIDs = GetRequestConversionItemIds();

        var boomerang = new PacketBoomerangForGameServer<KingdomStoneConversionRequestPacket, KingdomStoneConversionConfirmPacket>(packet);
        StartCoroutine(boomerang.Go(this, RecieveConversionKingdomStone));
    }

    /// <summary>
    /// On success, writes the new level and experience into the stored info, appends a level entry
    /// to a rebuilt array, refreshes options and missions, removes the five consumed items and
    /// shows the growth dialog from zero. Failure does nothing.
    /// </summary>
    private void RecieveConversionKingdomStone(KingdomStoneConversionConfirmPacket packet)
    {
        if (packet.IsSuccess)
        {
            var kingdomStoneInfo = Engine.Instance.KingdomStoneManager.GetInfo(m_selectedKingdomStone.KingdomStoneID);
            kingdomStoneInfo.ItemLevel = packet.ItemLevel;
            kingdomStoneInfo.ItemExp = packet.ItemExp;

            var oriDatas = Engine.Instance.PlayerInfo.KingdomStoneLevelInfos;
            var lists = new List<KingdomStoneLevelInfo>();
            for (int i = 0; i < oriDatas.Length; i++)
            {
                lists.Add(oriDatas[i]);
            }
            var getInfo = new KingdomStoneLevelInfo();
            getInfo.KingdomStoneID = m_selectedKingdomStone.KingdomStoneID;
            getInfo.Level = packet.ItemLevel;
            lists.Add(getInfo);

            var infos = lists.ToArray();
            Engine.Instance.PlayerInfo.KingdomStoneLevelInfos = infos;
            Engine.Instance.Player.KingdomStoneOptionManager.Refresh(infos);
            Engine.Instance.MissionManager.MissionsUpdated();

            DataChange();
            RemoveConversionInventoryItems();

            var tableInfo = KingdomStoneTable.GetInfo(m_selectedKingdomStone.KingdomStoneID);
            Engine.Instance.UIContainer.CreateGrownSuccessDialog(tableInfo, (int)packet.ItemLevel.RawValue, 0f, 0f);

            if (OnMissionUpdate != null)
            {
                OnMissionUpdate();
            }
            FadeOutEffect();
        }
    }

    /// <summary>
    /// Returns item ids in slot order, helmet to weapon, or null if any slot is empty.
    /// </summary>
    private ItemID[] GetRequestConversionItemIds()
    {
        var itemIds = new List<ItemID>();
        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null)
            {
                Util.DevLog("제작 아이템 장착 정보를 찾을 수 없음. index : " + i);
                return null;
            }

            itemIds.Add(m_createEquipSlots[i].equippedItem.ID);
        }

        return itemIds.ToArray();
    }

    /// <summary>
    /// Same slot walk as GetRequestConversionItemIds, returning the items themselves for the
    /// confirm popup.
    /// </summary>
    private InventoryItem[] GetRequestConversionInventoryItems()
    {
        var list = new List<InventoryItem>();
        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null)
            {
                Util.DevLog("제작 아이템 장착 정보를 찾을 수 없음. index : " + i);
                return null;
            }

            list.Add(m_createEquipSlots[i].equippedItem);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Removes consumed items in slot order and stops at the first empty slot, leaving later slots
    /// untouched.
    /// </summary>
    private void RemoveConversionInventoryItems()
    {
        for (int i = 0; i < m_createEquipSlots.Length; i++)
        {
            if (m_createEquipSlots[i].equippedItem == null)
            {
                Util.DevLog("제작 아이템 장착 정보를 찾을 수 없음. index : " + i);
                return;
            }
            Engine.Instance.InventoryManager.RemoveItem(m_createEquipSlots[i].equippedItem.ID);
        }
    }
    #endregion
    
    /// <summary>
    /// Fades the dialog to alpha 0 over 0.05 seconds; when the tween finishes, it calls Dispose on
    /// this GameObject by name.
    /// </summary>
    private void FadeOutEffect()
    {
        var tweenAlpha = TweenAlpha.Begin(this.gameObject, 0.05f, 0f);
        tweenAlpha.eventReceiver = this.gameObject;
        tweenAlpha.callWhenFinished = "Dispose";
        tweenAlpha.method = UITweener.Method.EaseOut;
    }

    void Dispose()
    {
        Destroy(this.gameObject);
    }
}
