/*
 * Shows one inventory item's details in a dialog and sets up the action buttons that go with it.
 * SetData is the entry point. It stores the item and its display arguments so that RefreshDialog
 * can replay them, then fills the grade, title, trade count, value text, exp bar and rune sockets.
 * It then decides which buttons show or are enabled, and finally builds and selects the option
 * tabs. Selecting a tab refreshes the set-effect panel through SetPartsData, which combines the
 * selected item with the equipped items passed to SetEquipItems. OnButtonClick matches the clicked
 * GameObject against each button and forwards the action to ForgeMenuAction, the inventory manager
 * or a delegate supplied by the caller. Most branches then close the dialog through fadeOutEffect.
 * The lock button sends a request packet and changes local state only when a success confirm comes
 * back.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemInformationDialog : DialogComponent
{
    /// <summary>
    /// Starting prefix index in PrefixDataInfoDialog. Other methods compare against the literal -1
    /// with the same meaning of "no prefix found".
    /// </summary>
    private const int INVALIDATE_PREFIX_INDEX = -1;

    public UILabel m_titleLabel;
    public UILabel m_itemDescLabel;
    public UILabel m_itemTradeCountLabel;
    public UILabel m_itemDescValueLabel;
    public UILabel m_defaultValueLabel;
    public UILabel m_itemLegendDescValueLabel;
    public UILabel m_expPercentLabel;
    public UILabel[] m_runeDescLabel;
    public UILabel[] m_runeValueLabel;
    public UILabel m_optionChangeButtonLabel;
    public UILabel m_valueChangeButtonLabel;
    public UILabel m_itemStoryLabel;
    public UILabel m_showMyItemButtonLabel;
    public UILabel m_runeEquipButtonLabel;
    public UILabel m_gradeLabel;
    public UILabel m_imortalGradeLabel;
    public UILabel m_setEffectShowLabel;
    public GameObject m_setEffectAnchorSeticonObject;
    public UISprite m_setEffectBackgroundSprite;
    public UISprite m_setEffectSpriteLight2Sprite;
    public UILabel m_setEffectSetTitleLabel;
    public UILabel m_setEffectDescLabel;
    public UILabel m_petUpgradeButtonLabel;
    public UILabel m_petEvolveButtonLabel;
    public UILabel m_petDisassembleButtonLabel;
    public UILabel m_petSellButtonLabel;

    public UISprite[] m_setEffectIcons;
    /// <summary>
    /// Called without a null check from the sell branch of OnButtonClick, so the owner must assign
    /// it before that button can be clicked.
    /// </summary>
    public System.Action<ItemID> CreateItemSellDialog;
    /// <summary>
    /// Called without a null check by ItemDisassembleRequest, which is reached from the disassemble
    /// button or a one-time notice callback.
    /// </summary>
    public System.Action<ItemID> CreateItemDisassembleDialog;
    public GameObject m_socketDataContainer;

    public UIToggle m_itemUpgradeGroupToggle;
    public UIButton m_optionChangeButton;
    public UIButton m_magicChagneButton;
    public UIButton m_valueChangeButton;
    public GameObject m_imortalValueChangeGO;
    public UIButton m_sellButton;
    public UIButton m_itemUpgradeButton;
    public UIButton m_itemLevelUpButton;
    public UIButton m_equipButton;
    public UIButton m_disassembleButton;
    public UIButton m_optionGroupChangeButton;
    public UIButton m_runeEquipButton;
    public UIButton m_exitButton;
    public UIButton m_itemStoryShowButton;
    public UIButton m_showMyItemButton;
    public UIButton m_setQuestionButton;
    public UIButton m_showSetEffectButton;
    public UIButton m_itemSynthesisButton;
    public UIButton m_allUnEquipButton;
    public UIButton m_petUpgradeButton;
    public UIButton m_petEvolveButton;
    public UIButton m_petDisassembleButton;
    public UIButton m_petSellButton;

    public UIPanel m_uiPanel;
    public GameObject m_itemStoryObject;
    public GameObject m_expGaugeContainer;
    public UIButton m_lockButton;
    public UISprite m_lockIcon;
    public UISprite m_gradeSprite;
    public UISprite m_imortalGradeSprite;
    public GameObject m_lockEffect;
    public GameObject m_setItemEffectContainer;
    public UIButton m_StorageMoveButton;
    public UILabel m_StorageMoveLabel;

    public InventoryRenderer m_itemRenderer;
    public UISprite[] m_socketPlusSprites;
    public UISprite[] m_descSockets;
    public UITextureLoaderFromAssetBundle[] m_descRuneSockets;
    public UIProgressBar m_itemExpProgressBar;
    public ForgeMenuBar forgeMenubarPrefab;

    /// <summary>
    /// Equipped items supplied through SetEquipItems. SettingToEquipIndexArray reads its Length, so
    /// it must be set before a set-effect lookup runs.
    /// </summary>
    private ServerLibrary.Packets.InventoryItem[] m_equipedItems;
    public System.Action OnFadeOut;
    private ServerLibrary.Packets.InventoryItem m_selectedItem;
    /// <summary>
    /// Together with the next two fields, holds the last SetData arguments so that RefreshDialog
    /// can rebuild the dialog with the same state.
    /// </summary>
    private ServerLibrary.Packets.InventoryItem m_saveEquipedItem;
    private bool m_backupButtonState;
    private bool m_bakcupIsMyInven;

    public TabContainer m_tabContainer;
    public System.Action<ItemType, bool> PartsInvisibleAction;
    public UILabel m_setTitleLabel;
    public System.Action<EquipIndex> OnClickShowMyItemButtonDelegate;
    public Action OnRefreshIventory;

    /// <summary>
    /// Copy of the m_itemRenderer prefab. It is created on the first SetData call and reused for
    /// every later item.
    /// </summary>
    private InventoryRenderer m_inventoryRenderer;

    /// <summary>
    /// These button labels are looked up again on every SetButtonLabel call. SetItemButtonState
    /// later overwrites itemUpgradeButtonLabel for level-5 and SS items.
    /// </summary>
    private UILabel sellButtonLabel;
    private UILabel itemUpgradeButtonLabel;
    private UILabel levelUpButtonLabel;
    private UILabel equipButtonLabel;
    private UILabel disassembleButtonLabel;
    private UILabel synthesisButtonLabel;

    /// <summary>
    /// Decides in SetItemLockButton whether the lock controls are driven or the lock button is
    /// hidden.
    /// </summary>
    private bool m_isOnMyInven = false;

    public Action OnCloseStackItemInformationDialog { get; set; }

    /// <summary>
    /// Called directly when an SS item's upgrade button is clicked, so it must be assigned whenever
    /// such an item can be shown.
    /// </summary>
    public Action<ServerLibrary.Packets.InventoryItem> OnCreateKingdomstoneInfoDialog;
    public System.Action StatChange;

    /// <summary>
    /// Set by OnButtonPress. While it holds a value, a further press does not create another
    /// tooltip.
    /// </summary>
    public TooltipRenderer m_tooltip;


    /// <summary>
    /// Hides every description socket slot before any item is set. SetItemSockets turns the first
    /// count slots back on during SetData.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        RefreshSocket();
    }

    /// <summary>
    /// Opens the set-info dialog for the current tab. Tab 0 uses the dynamic option group's prefix
    /// index and name. Any other tab uses the item's elite prefix index and the name text for that
    /// index. The equipped parts that share the prefix are found and passed on along with the five
    /// tier lines.
    /// </summary>
    private void PrefixDataInfoDialog()
    {
        var itemPrefixtype = ItemPrefixType.Dynamic;
        int prefixIndex = INVALIDATE_PREFIX_INDEX;
        string prefixName = string.Empty;
        PrefixSet[] allPrefixs = null;

        if (m_tabContainer.selectedTabbuttonIndex == 0)
        {
            itemPrefixtype = ItemPrefixType.Dynamic;
            allPrefixs = ItemPrefixOptionCombiner.GetPrefixSets(SettingToEquipIndexArray(m_equipedItems));
            var dynamicElement = DynamicOptionGroupTable.GetElement(m_selectedItem.DynamicOptionGroupID);
            prefixIndex = dynamicElement.PrefixIndex;
            prefixName = dynamicElement.Name;
        }
        else
        {
            itemPrefixtype = ItemPrefixType.Elite_Dynamic;
            prefixIndex = m_selectedItem.Info.ElitePrefixIndex;
            allPrefixs = ItemPrefixOptionCombiner.GetElitePrefixSets(SettingToEquipIndexArray(m_equipedItems));
            prefixName = ItemPrefixCombineTable.GetPrefixTypeText(prefixIndex);
        }

        int[] sameParts = new int[0];

        // If several prefix sets carry the same index, the loop keeps the last one's SameParts. If
        // none match, sameParts stays an empty array.
        for (int i = 0; i < allPrefixs.Length; i++)
        {
            if (allPrefixs[i].PrefixIndex == prefixIndex)
            {
                sameParts = allPrefixs[i].SameParts;
            }
        }

        // GetSelectItemPrefixData can return null here, which is passed through to the dialog
        // unchanged.
        Engine.Instance.UIContainer.CreateSetInfoDialog(itemPrefixtype, prefixName, sameParts, GetSelectItemPrefixData(itemPrefixtype), m_selectedItem.IsEquip, transform);
    }

    /// <summary>
    /// Writes the set title from the selected item's dynamic option group name. It does nothing
    /// when no item is selected or the group is not in the table.
    /// </summary>
    private void SetTextSetEffetSetTitle()
    {
        if (m_selectedItem == null)
            return;

        var optinGroup = DynamicOptionGroupTable.GetElement(m_selectedItem.DynamicOptionGroupID);

        if (optinGroup == null)
            return;

        string setTitleText = optinGroup.Name;
        m_setEffectSetTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SetTitle, setTitleText);
    }

    /// <summary>
    /// Re-indexes the equipped items by EquipTargetIndex so that the prefix combiner finds each
    /// item at its slot position. Slots with no item stay null, and a later item with the same
    /// target index replaces an earlier one.
    /// </summary>
    private ServerLibrary.Packets.InventoryItem[] SettingToEquipIndexArray(ServerLibrary.Packets.InventoryItem[] data)
    {
        var result = new ServerLibrary.Packets.InventoryItem[19];
        for (int i = 0; i < data.Length; i++)
        {
            result[(int)data[i].EquipTargetIndex] = data[i];
        }
        return result;
    }
    /// <summary>
    /// Builds the five set-bonus lines for the 2-part to 6-part tiers of the selected item's
    /// prefix. Each line is the part count, the set text, then the option's description and value.
    /// For example, prefix index 7 reads ItemPrefixCombineTable.Get(7, 2) through Get(7, 6).
    /// Returns null when the dynamic group is missing or the prefix index is -1.
    /// </summary>
    private string[] GetSelectItemPrefixData(ItemPrefixType type)
    {
        int prefixIndex = -1;
        if (type == ItemPrefixType.Dynamic)
        {
            var element = DynamicOptionGroupTable.GetElement(m_selectedItem.DynamicOptionGroupID);
            if (element == null)
                return null;

            prefixIndex = element.PrefixIndex;
        }
        else
        {
            prefixIndex = m_selectedItem.Info.ElitePrefixIndex;
        }

        // This check applies to both prefix types, even though the log text names only the elite
        // index.
        if (prefixIndex == -1)
        {
            Util.DevLog("Elite Prefix Index를 찾을 수 없음. itemTableID : " + m_selectedItem.ItemTableID);
            return null;
        }

        var combinetTinf2 = ItemPrefixCombineTable.Get(prefixIndex, 2);
        var combinetInf3 = ItemPrefixCombineTable.Get(prefixIndex, 3);
        var combinetInf4 = ItemPrefixCombineTable.Get(prefixIndex, 4);
        var combinetInf5 = ItemPrefixCombineTable.Get(prefixIndex, 5);
        var combinetInf6 = ItemPrefixCombineTable.Get(prefixIndex, 6);
        var combinetOption2 = OptionTable.GetInfo(combinetTinf2.m_optionTableID);
        var combinetOption3 = OptionTable.GetInfo(combinetInf3.m_optionTableID);
        var combinetOption4 = OptionTable.GetInfo(combinetInf4.m_optionTableID);
        var combinetOption5 = OptionTable.GetInfo(combinetInf5.m_optionTableID);
        var combinetOption6 = OptionTable.GetInfo(combinetInf6.m_optionTableID);

        // Each number is added to a string, so int-plus-string concatenation yields text such as
        // "2" followed by the set text, rather than any arithmetic.
        var result = new List<string>()
        {
            (2 + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText)) + combinetOption2.GetDesc(1,false)+" "+combinetOption2.GetValue(1,false),
            (3 + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText)) + combinetOption3.GetDesc(1,false)+" "+combinetOption3.GetValue(1,false),
            (4 + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText)) + combinetOption4.GetDesc(1,false)+" "+combinetOption4.GetValue(1,false),
            (5 + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText)) + combinetOption5.GetDesc(1,false)+" "+combinetOption5.GetValue(1,false),
            (6 + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText)) + combinetOption6.GetDesc(1,false)+" "+combinetOption6.GetValue(1,false),
        };
        return result.ToArray();
    }
    /// <summary>
    /// Refreshes the set-effect icons and label for the current tab. All icons are first switched
    /// off and the label is reset. The prefix index is then chosen (dynamic group for tab 0, elite
    /// prefix otherwise). Icons whose index appears among the matching equipped parts are lit, and
    /// the bonus text for that part count is shown.
    /// </summary>
    private void SetPartsData(ServerLibrary.Packets.InventoryItem item)
    {
        InitEffectShowLabel();

        var itemStat = item;

        for (int i = 0; i < m_setEffectIcons.Length; i++)
        {
            // The sprite name is built from the icon index. For example, icon 3 becomes
            // "seticon_off_03".
            m_setEffectIcons[i].spriteName = "seticon_off_0" + i.ToString();
        }

        int prefixIndex = -1;
        PrefixSet[] allPrefixs = null;

        if (m_tabContainer.selectedTabbuttonIndex == 0)
        {
            SetTextSetEffetSetTitle();

            // Unequipped items and items without a dynamic group keep every icon off and the
            // default label.
            if (!itemStat.IsEquip || itemStat.DynamicOptionGroupID <= 0)
            {
                return;
            }

            allPrefixs = ItemPrefixOptionCombiner.GetPrefixSets(SettingToEquipIndexArray(m_equipedItems));
            var element = DynamicOptionGroupTable.GetElement(item.DynamicOptionGroupID);

            if (element != null)
            {
                prefixIndex = element.PrefixIndex;
            }
           
        }
        else
        {
            var setString = UIStringDatas.GetStringData(UIStringDatas.StringData.Extremity) + " ";
            // On the elite tab the title is always the extremity text passed into the SetTitle
            // format, whatever the item.
            m_setTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SetTitle, setString);

            // The condition reads m_selectedItem while the index comes from item. The only caller
            // passes m_selectedItem, so both refer to the same item.
            if (itemStat.IsEquip && m_selectedItem.Info.ElitePrefixIndex != -1)
            {
                allPrefixs = ItemPrefixOptionCombiner.GetElitePrefixSets(SettingToEquipIndexArray(m_equipedItems));
                prefixIndex = item.Info.ElitePrefixIndex;
            }
        }

        // If either lookup failed, the method stops with the icons off and the default label in
        // place.
        if (prefixIndex != -1 && allPrefixs != null)
        {
            int[] sameParts = new int[0];

            for (int i = 0; i < allPrefixs.Length; i++)
            {
                if (allPrefixs[i].PrefixIndex == prefixIndex)
                {
                    sameParts = allPrefixs[i].SameParts;
                }
            }

            // Lights icon i only when i appears in sameParts. For example, sameParts {0, 2, 5}
            // lights icons 0, 2 and 5 and leaves the rest off.
            if (sameParts.Length > 0)
            {
                for (int i = 0; i < m_setEffectIcons.Length; i++)
                {
                    bool hasIndex = HasSameIndex(i, sameParts);
                    m_setEffectIcons[i].spriteName = hasIndex ? "seticon_on_0" + i : "seticon_off_0" + i;
                }
            }
            // Looks up the bonus for the number of matching parts. With no match, sameParts is
            // empty and the count is 0. A null result leaves the default label that
            // InitEffectShowLabel set.
            var combinetData = ItemPrefixCombineTable.Get(prefixIndex, sameParts.Length);
            if (combinetData != null)
            {
                var optionData = OptionTable.GetInfo(combinetData.m_optionTableID);

                // The active bonus text appears only when at least two parts match and the item is
                // equipped. With three matches the line reads "3", the set text, then the option
                // description and value.
                if (sameParts.Length > 1 && itemStat.IsEquip)
                {
                    m_setEffectShowLabel.text = sameParts.Length + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetText) + optionData.GetDesc(1, false) + " " + optionData.GetValue(1, false);
                    m_setEffectShowLabel.applyGradient = true;
                    m_setEffectShowLabel.color = NGUIMath.HexToColor(0xffffffff);
                }
                else
                {
                    InitEffectShowLabel();
                }
            }
        }
    }

    /// <summary>
    /// Puts the set-effect label back to its default text, grey colour and no gradient. Both the
    /// start of SetPartsData and the no-bonus branch rely on this reset.
    /// </summary>
    private void InitEffectShowLabel()
    {
        m_setEffectShowLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SetEffectDefaultStr);
        m_setEffectShowLabel.color = NGUIMath.HexToColor(0x8C8B8AFF);
        m_setEffectShowLabel.applyGradient = false;
    }

    /// <summary>
    /// Scans the whole array without stopping early and returns true if any element equals index.
    /// </summary>
    private bool HasSameIndex(int index, int[] datas)
    {
        bool check = false;
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i] == index) check = true;
        }

        return check;
    }

    /// <summary>
    /// Replays the last SetData call with the saved arguments. It works only after SetData has run
    /// once, because SetData dereferences the item.
    /// </summary>
    public void RefreshDialog()
    {
        SetData(m_selectedItem, m_saveEquipedItem, m_backupButtonState, m_bakcupIsMyInven);
    }

    /// <summary>
    /// The order of steps matters here. The item is stored before SetItemGrade and SetButtonLabel,
    /// which read m_selectedItem. Button states are set before the slot-group checks further down
    /// override some of them. The tabs are built last because their handler reads
    /// m_backupButtonState and the option buttons.
    /// </summary>
    public void SetData(ServerLibrary.Packets.InventoryItem item, ServerLibrary.Packets.InventoryItem equipItem = null, bool buttonDisabled = false, bool isOnMyInven = false)
    {
        m_isOnMyInven = isOnMyInven;

        // The ItemInfo taken from the table is used only for the exp bar. Everything else reads
        // item.Info.
        ItemInfo itemInfo = ItemTable.GetItemInfo(item.ItemTableID);

        m_selectedItem = item;
        m_saveEquipedItem = equipItem;
        m_backupButtonState = buttonDisabled;
        m_bakcupIsMyInven = isOnMyInven;

        SetItemGrade(m_gradeSprite, m_gradeLabel);
        SetItemGrade(m_imortalGradeSprite, m_imortalGradeLabel);
        SetButtonLabel();

        // A disabled dialog hides every action button. Otherwise each button is enabled or shown
        // according to the item.
        if (buttonDisabled)
            AllButtonHide();
        else
            SetItemButtonState();


        SetTradeCount(item);
        m_itemDescLabel.text = m_selectedItem.UniqueDescAppendValue;
        // Only Gear items have an exp gauge.
        m_expGaugeContainer.SetActive(ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Gear));

        // An equipped item shows its own value. An unequipped item is compared with whatever is
        // equipped in the same target slot. GetValueDesc(0) is used when that slot is empty.
        if (m_selectedItem.IsEquip)
        {
            m_defaultValueLabel.text = m_selectedItem.GetValueDesc();
        }
        else
        {
            var saveItem = Engine.Instance.InventoryManager.GetEquippedItem(m_selectedItem.EquipTargetIndex);

            if (saveItem == null)
            {
                m_defaultValueLabel.text = m_selectedItem.GetValueDesc(0);
            }
            else
            {
                m_defaultValueLabel.text = m_selectedItem.GetTotalValueDesc(saveItem.TotalValue);
            }
        }

        // The renderer is created only once. Its horizontal position depends on whether this
        // dialog variant has a sell button.
        if (m_inventoryRenderer == null)
        {
            var x = m_sellButton == null ? -560f : 187f;

            m_inventoryRenderer = Instantiate(m_itemRenderer) as InventoryRenderer;
            m_inventoryRenderer.transform.parent = m_uiPanel.transform;
            m_inventoryRenderer.transform.localScale = Vector3.one;
            m_inventoryRenderer.transform.localPosition = new Vector3(x, 110, 0);
        }

        // When the item has story text, the button that reveals it is turned on. The story panel
        // itself starts hidden until ItemInfoVisible shows it.
        if (!string.IsNullOrEmpty(item.Info.ItemDesc))
        {
            m_itemStoryLabel.text = item.Info.ItemDesc;
            m_itemStoryShowButton.gameObject.SetActive(true);
        }

        m_itemStoryObject.SetActive(false);

        m_selectedItem = item;
        m_inventoryRenderer.setData(item);
        // Equipping is allowed when the player's level reaches RequireLv and the class check in
        // ItemEquipType passes. For example, RequireLv 30 with a level 29 player disables the
        // button.
        m_equipButton.isEnabled = item.Info.RequireLv <= Engine.Instance.PlayerInfo.Level.RawValue && ItemEquipType(item.Info.ClassID.RawValue, Engine.Instance.PlayerInfo.ClassID);
        SetExpProgressBar(item.Exp, itemInfo);

        // SSS and higher grades override the bar that SetExpProgressBar just set, showing it full
        // with the max text.
        if (item.Info.Grade >= GradeType.SSS)
        {
            m_itemExpProgressBar.value = 1f;
            m_expPercentLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MaxText);
        }

        // 소켓 관련 처리 --------------------------------------------
        var socketCount = item.Info.SocketCount;

        // Rune sockets are filled only for Equip-category items other than accessories. The loop
        // runs over SocketInfos, so the label, texture and sprite arrays must be at least that
        // long.
        if (ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Equip) && item.Info.Category != ItemCategory.Accessory)
        {
            SetItemSockets(socketCount);

            for (int i = 0; i < item.SocketInfos.Length; i++)
            {
                if (item.SocketInfos[i] != StackItemTableID.Invalid)
                {
                    var runeInfo = StackItemTable.GetInfo(item.SocketInfos[i]);

                    // 스톤 정보 채우기
                    m_runeDescLabel[i].text = runeInfo.UniqueOption.GetDesc();
                    // A filled socket shows the rune's option and icon. The plus sprite drops to a
                    // near-zero alpha, which hides it without deactivating it.
                    m_runeDescLabel[i].alpha = 1.0f;
                    m_runeValueLabel[i].text = runeInfo.UniqueOption.GetValue();
                    m_descRuneSockets[i].SetTextureName(runeInfo.IconID);
                    m_descRuneSockets[i].GetTexture().alpha = 1.0f;
                    m_socketPlusSprites[i].alpha = 0.001f;
                    // The fourth socket of a weapon (index 3) uses a different slot sprite. This
                    // is repeated in both branches, so the sprite follows the slot whether or not
                    // it holds a rune.
                    if (item.Info.Type == ItemType.Weapon && i == 3)
                    {
                        m_descSockets[i].spriteName = "slot_slot02";
                    }
                    else
                    {
                        m_descSockets[i].spriteName = "slot_slot01";
                    }
                }
                else
                {
                    // Empty sockets within the item's socket count show the empty-slot text at
                    // reduced alpha. Slots beyond the count get no text.
                    if (i < socketCount)
                    {
                        m_runeDescLabel[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.EmptySlot);
                        m_runeDescLabel[i].alpha = 0.7f;
                    }
                    else
                    {
                        m_runeDescLabel[i].text = string.Empty;
                    }

                    m_runeValueLabel[i].text = string.Empty;
                    m_socketPlusSprites[i].alpha = 1.0f;
                    m_descRuneSockets[i].GetTexture().alpha = 0.001f;

                    if (item.Info.Type == ItemType.Weapon && i == 3)
                    {
                        m_descSockets[i].spriteName = "slot_slot02";
                    }
                    else
                    {
                        m_descSockets[i].spriteName = "slot_slot01";
                    }

                }
            }
        }

        // The compare button is hidden when no delegate is set. Otherwise it is enabled only if
        // something is equipped in the selected item's target slot.
        if (m_showMyItemButton != null)
        {
            if (OnClickShowMyItemButtonDelegate == null)
                m_showMyItemButton.gameObject.SetActive(false);
            else
                m_showMyItemButton.isEnabled = (Engine.Instance.InventoryManager.GetEquippedItem(m_selectedItem.EquipTargetIndex) != null);
        }

        // HeirEquip items never show the set-effect container. Other items show it only when they
        // are Gear.
        if (item.Info.NativeCategory == ItemCategory.HeirEquip)
        {
            m_setItemEffectContainer.SetActive(false);
        }
        else
        {
            m_setItemEffectContainer.SetActive(ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Gear));
        }


        // For an item that belongs to another equipment slot group (not NONE and not the current
        // one), storage move and disassemble are hidden. This runs after SetItemButtonState, so it
        // overrides what that method chose.
        if (Engine.Instance.CurrentEquipmentSlotGroup != m_selectedItem.EquipmentSlotGroup && m_selectedItem.EquipmentSlotGroup != EquipmentSlotGroups.NONE)
        {
            if (m_StorageMoveButton != null)
            {
                m_StorageMoveButton.gameObject.SetActive(false);
            }

            if (m_disassembleButton != null)
            {
                m_disassembleButton.gameObject.SetActive(false);
            }
        }

        // The unequip-all button appears only for items in the FIRST slot group.
        if (m_allUnEquipButton != null)
        {
            if (m_selectedItem.EquipmentSlotGroup == EquipmentSlotGroups.FIRST)
            {
                m_allUnEquipButton.gameObject.SetActive(true);
            }
            else
            {
                m_allUnEquipButton.gameObject.SetActive(false);
            }
        }

        SetItemLockButton();
        CreateOptionTabButton();
        // Selecting tab 0 here runs OnClickOptionTabButton, which refreshes the set-effect panel
        // and the option change buttons.
        SetOptionTabButton();
    }

    /// <summary>
    /// Fills the exp bar with current exp divided by the exp the grade needs. Pets take that amount
    /// from PetGradeTable, and other items from the grade table for their item type. For example,
    /// 250 of 1000 gives 0.25 on the bar, and the label shows it as a percentage with one decimal.
    /// A required value of 0 gives 0. The ratio is not clamped here.
    /// </summary>
    private void SetExpProgressBar(int currentExp, ItemInfo upgradeItemInfo)
    {
        int gradeNeedExp = 0;

        if (upgradeItemInfo.Type == ItemType.Pet)
        {
            gradeNeedExp = PetGradeTable.GetExp(upgradeItemInfo.Grade);
        }
        else
        {
            ItemGradeInfo gradeInfo = ItemGradeTable.GetGradeInfo(upgradeItemInfo.GetGradeKey());
            gradeNeedExp = gradeInfo.NeedUpgradeExp(upgradeItemInfo.Type);
        }

        float progressValue = gradeNeedExp != 0 ? (float)currentExp / (float)gradeNeedExp: 0f;

        if (m_itemExpProgressBar != null)
        {
            m_itemExpProgressBar.value = progressValue;
        }

        if (m_expPercentLabel != null)
        {
            m_expPercentLabel.text = progressValue > 0 ? progressValue.ToString("P1") : "0%";
        }
    }

    /// <summary>
    /// Both grade widgets read m_selectedItem, so they only work after SetData has stored the item.
    /// </summary>
    private void SetItemGrade(UISprite gradeSprte, UILabel gradeLabel)
    {
        gradeLabel.text = UIUnitConverter.GetItemGradeText(m_selectedItem);
        gradeSprte.spriteName = UIUnitConverter.GetItemGradeSpriteName(m_selectedItem);
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the result is (Gear and neither Guardian nor Heir
    /// native category) or grade not X. So any non-X item returns true. An X-grade HeirEquip Gear
    /// item returns false. The result hides the magic change button and picks which option change
    /// dialog opens.
    /// </summary>
    private bool IsExistingItem()
    {
        return
            ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear)
            && (m_selectedItem.Info.NativeCategory != ItemCategory.GuardianEquip
            && m_selectedItem.Info.NativeCategory != ItemCategory.HeirEquip)
            || m_selectedItem.Info.Grade != GradeType.X;
    }

    /// <summary>
    /// True for Gear items whose grade is SS or later in GradeType order. It decides whether a
    /// value change control can appear.
    /// </summary>
    private bool IsValueChangeItem()
    {
        return
            ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) &&
            m_selectedItem.Info.Grade >= GradeType.SS;
    }

    /// <summary>
    /// The trade count is blank on iPhone, for items below level 11, and for costumes. Otherwise it
    /// shows the remaining trade count against the maximum from the local formula table.
    /// </summary>
    private void SetTradeCount(ServerLibrary.Packets.InventoryItem item)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_itemTradeCountLabel.text = string.Empty;
            return;
        }

        if (item.Level < 11 ||
            ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Costume))
        {
            m_itemTradeCountLabel.text = string.Empty;
        }
        else
        {
            m_itemTradeCountLabel.text = string.Format(
                UIStringDatas.GetStringData(UIStringDatas.StringData.AuctionPossibleCount),
                item.TradePossibleCount,
                LocalFormulaTable.Get(LocalFormulaDataTitle.ItemTradeMaxCount).Value);
        }
    }

    /// <summary>
    /// Shows the first count socket slots and hides the rest. It indexes m_runeDescLabel and
    /// m_descRuneSockets with m_descSockets.Length, so the three arrays must be parallel.
    /// </summary>
    private void SetItemSockets(int count)
    {
        for (int i = 0; i < m_descSockets.Length; i++)
        {
            var isIndex = (i < count);
            m_descSockets[i].gameObject.SetActive(isIndex);
            m_runeDescLabel[i].gameObject.SetActive(isIndex);
            m_descRuneSockets[i].gameObject.SetActive(isIndex);
        }
    }

    /// <summary>
    /// Item class 10 is accepted for every player class. Any other item class must equal the
    /// player's class exactly.
    /// </summary>
    private bool ItemEquipType(int itemClass, int playerClass)
    {
        if (itemClass == 10)
        {
            return true;
        }
        else if (itemClass == playerClass)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Read-only mode that hides every action. The socket container still follows Gear and socket
    /// count, so rune information stays visible. Controls that not every dialog variant has are
    /// null-checked; the others are expected to be assigned.
    /// </summary>
    private void AllButtonHide()
    {
        if (m_sellButton != null)
            m_sellButton.gameObject.SetActive(false);

        if (m_disassembleButton != null)
            m_disassembleButton.gameObject.SetActive(false);

        m_itemUpgradeButton.gameObject.SetActive(false);
        m_itemLevelUpButton.gameObject.SetActive(false);
        m_itemSynthesisButton.gameObject.SetActive(false);

        if (m_optionChangeButton != null)
            m_optionChangeButton.gameObject.SetActive(false);

        if (m_magicChagneButton != null)
            m_magicChagneButton.gameObject.SetActive(false);

        if (m_valueChangeButton != null)
            m_valueChangeButton.gameObject.SetActive(false);

        if (m_imortalValueChangeGO != null)
            m_imortalValueChangeGO.SetActive(false);

        m_equipButton.gameObject.SetActive(false);
        m_runeEquipButton.gameObject.SetActive(false);

        bool socketContainerState = ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) && m_selectedItem.Info.SocketCount > 0;
        m_socketDataContainer.SetActive(socketContainerState);

        if (m_StorageMoveButton != null)
        {
            m_StorageMoveButton.gameObject.SetActive(false);
        }

        if (m_petEvolveButton != null)
        {
            m_petEvolveButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Decides which actions the item allows. For example, an item whose level equals the grade's
    /// max level gets a disabled level-up button.
    /// </summary>
    private void SetItemButtonState()
    {
        m_itemLevelUpButton.isEnabled = (m_selectedItem.Level != ItemMaxLevelHelper.GetMaxItemLevel(m_selectedItem.Info.Grade));

        if (m_selectedItem.Info.Category == ItemCategory.DefenceGear || m_selectedItem.Info.Category == ItemCategory.WeaponGear)
        {
            // Upgrade for gear needs max level; an SS item's button opens its kingdom stone at any level.
            m_itemUpgradeButton.isEnabled = m_selectedItem.Level == ItemMaxLevelHelper.GetMaxItemLevel(m_selectedItem.Info.Grade) || m_selectedItem.Info.Grade == GradeType.SS;
        }

        bool socketContainerState = ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) && m_selectedItem.Info.SocketCount > 0;
        m_socketDataContainer.SetActive(socketContainerState);
        m_runeEquipButton.isEnabled = socketContainerState;

        if (m_disassembleButton != null)
        {
            // A DisassembleID of -1 marks an item that cannot be disassembled.
            m_disassembleButton.isEnabled = m_selectedItem.Info.DisassembleID == -1 ? false : true;
        }

        if (m_optionChangeButton != null)
        {
            // Option change is enabled only for Gear items that have dynamic options.
            // OnClickOptionTabButton later decides whether the button is visible at all.
            m_optionChangeButton.isEnabled = m_selectedItem.DynamicOptions.Length == 0 ? false : ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear);
        }


        if (m_magicChagneButton != null)
        {
            // The magic change button appears only for items IsExistingItem rejects, and it uses
            // the same enable rule as option change.
            m_magicChagneButton.gameObject.SetActive(!IsExistingItem());

            if (m_magicChagneButton.gameObject.activeSelf)
            {
                m_magicChagneButton.isEnabled = m_selectedItem.DynamicOptions.Length == 0 ? false : ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear);
            }
        }

        bool upgradeCheck = ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) && m_selectedItem.Info.Grade <= GradeType.SSS;

        if (m_selectedItem.Info.Grade == GradeType.X)
        {
            upgradeCheck = false;
        }
        else if (m_selectedItem.Info.Grade == GradeType.SS && m_selectedItem.Info.NativeCategory == ItemCategory.HeirEquip)
        {
            upgradeCheck = false;
            m_itemLevelUpButton.gameObject.SetActive(false);

            if (m_disassembleButton != null)
            {
                m_disassembleButton.isEnabled = true;
            }
        }

        // The upgrade button's visibility is taken from the item's CanUpgrade flag.
        upgradeCheck = m_selectedItem.Info.CanUpgrade;

        // Synthesis is offered only for X-grade items that are not accessories and are not
        // equipped.
        if (m_selectedItem.Info.Grade == GradeType.X && m_selectedItem.Info.NativeCategory != ItemCategory.Accessory)
        {
            if (m_selectedItem.IsEquip)
            {
                m_itemSynthesisButton.gameObject.SetActive(false);
            }
            else
            {
                m_itemSynthesisButton.gameObject.SetActive(true);
            }
        }
        else
        {
            m_itemSynthesisButton.gameObject.SetActive(false);
        }

        m_itemUpgradeButton.gameObject.SetActive(upgradeCheck);

        // At level 5 below SS grade the button reads Upgrade. A non-heir SS item gets the kingdom
        // stone label, and its button is hidden when KingdomStoneTable has no entry for the item's
        // stone ID, even if CanUpgrade is set.
        if (upgradeCheck)
        {
            if (m_selectedItem.Level == 5 && m_selectedItem.Info.Grade != GradeType.SS)
            {
                if (itemUpgradeButtonLabel != null)
                    itemUpgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Upgrade);
            }
            else if (m_selectedItem.Info.Grade == GradeType.SS && m_selectedItem.Info.NativeCategory != ItemCategory.HeirEquip)
            {
                var kingdomInfo = KingdomStoneTable.GetInfo(m_selectedItem.Info.KingdomStoneID);
                m_itemUpgradeButton.gameObject.SetActive(kingdomInfo != null);

                if (itemUpgradeButtonLabel != null)
                    itemUpgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStone);
            }
        }

        if (m_petEvolveButton != null)
        {
            m_petEvolveButton.gameObject.SetActive(m_selectedItem.Info.Type == ItemType.Pet);
        }

        // Both value change controls are hidden first. Guardian, Heir and X-grade items may then
        // show the immortal control, and other items the regular button, each only when
        // IsValueChangeItem passes.
        SetValueHide();

        if (m_selectedItem.Info.NativeCategory == ItemCategory.GuardianEquip ||
            m_selectedItem.Info.NativeCategory == ItemCategory.HeirEquip)
        {
            if (m_imortalValueChangeGO != null)
                m_imortalValueChangeGO.SetActive(IsValueChangeItem());
        }
        else if (m_selectedItem.Info.Grade == GradeType.X)
        {
            if (m_imortalValueChangeGO != null)
                m_imortalValueChangeGO.SetActive(IsValueChangeItem());
        }
        else
        {
            if (m_valueChangeButton != null)
                m_valueChangeButton.gameObject.SetActive(IsValueChangeItem());
        }
    }

    private void SetValueHide()
    {
        if (m_imortalValueChangeGO != null)
            m_imortalValueChangeGO.SetActive(false);

        if (m_valueChangeButton != null)
            m_valueChangeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the title and button captions. An item equipped in the current group or in FIRST is
    /// titled as currently equipped. An item equipped in another group is titled as selected,
    /// unless it is a costume.
    /// </summary>
    private void SetButtonLabel()
    {
        if (m_selectedItem.IsEquip)
        {
            if (Engine.Instance.CurrentEquipmentSlotGroup == m_selectedItem.EquipmentSlotGroup || m_selectedItem.EquipmentSlotGroup == EquipmentSlotGroups.FIRST)
            {
                m_titleLabel.text = m_selectedItem.Info.Category == ItemCategory.Costume ? UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentEquipedCostume) : UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentEquipedItem);
            }
            else
            {
                m_titleLabel.text = m_selectedItem.Info.Category == ItemCategory.Costume ? UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentEquipedCostume) : UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentSelectedItem);
            }
        }
        else
        {
            m_titleLabel.text = m_selectedItem.Info.Category == ItemCategory.Costume ? UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentSelectedcostume) : UIStringDatas.GetStringData(UIStringDatas.StringData.CurrentSelectedItem);
        }

        if (m_sellButton != null)
        {
            // The child labels are looked up on every call. Optional buttons leave their cached
            // label unchanged when absent.
            sellButtonLabel = m_sellButton.GetComponentInChildren<UILabel>();
        }

        itemUpgradeButtonLabel = m_itemUpgradeButton.GetComponentInChildren<UILabel>();
        levelUpButtonLabel = m_itemLevelUpButton.GetComponentInChildren<UILabel>();
        equipButtonLabel = m_equipButton.GetComponentInChildren<UILabel>();
        synthesisButtonLabel = m_itemSynthesisButton.GetComponentInChildren<UILabel>();

        if (m_disassembleButton != null)
        {
            disassembleButtonLabel = m_disassembleButton.GetComponentInChildren<UILabel>();
        }

        if (sellButtonLabel != null)
            sellButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Sell);

        if (itemUpgradeButtonLabel != null)
            itemUpgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Upgrade);

        if (synthesisButtonLabel != null)
            synthesisButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Synthetic);

        if (equipButtonLabel != null)
        {
            if (m_selectedItem.IsEquip)
            {
                // For slots before StatCostumeWeapon, the caption follows the slot group: Unequip
                // in the current or FIRST group, Equip elsewhere. Stat costume slots and later
                // always read Unequip. This must match the equip branch of OnButtonClick.
                if (m_selectedItem.EquipTargetIndex < EquipIndex.StatCostumeWeapon)
                {
                    equipButtonLabel.text = (Engine.Instance.CurrentEquipmentSlotGroup == m_selectedItem.EquipmentSlotGroup || m_selectedItem.EquipmentSlotGroup == EquipmentSlotGroups.FIRST) ? UIStringDatas.GetStringData(UIStringDatas.StringData.UnEquip) : UIStringDatas.GetStringData(UIStringDatas.StringData.NowEquip);
                }
                else
                {
                    equipButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UnEquip);
                }
            }
            else
            {
                equipButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NowEquip);
            }
        }

        if (levelUpButtonLabel != null)
            levelUpButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuildUp);

        if (disassembleButtonLabel != null)
            disassembleButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemInfomationDissassembleAndSell);

        if (m_optionChangeButtonLabel != null)
            m_optionChangeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChange);

        if (m_valueChangeButtonLabel != null)
            m_valueChangeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChange);

        if (m_showMyItemButtonLabel != null)
            m_showMyItemButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailShowMyItem);

        if (m_runeEquipButtonLabel != null)
            m_runeEquipButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RuneMark);

        if (m_StorageMoveLabel != null)
        {
            m_StorageMoveLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToStorage);
        }

        if (m_petEvolveButtonLabel != null)
        {
            m_petEvolveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetEvolution);
        }
    }

    /// <summary>
    /// Hides every description socket slot. Awake calls it, and SetItemSockets later turns the
    /// needed slots back on.
    /// </summary>
    private void RefreshSocket()
    {
        for (int i = 0; i < m_descSockets.Length; i++)
            m_descSockets[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the action by comparing the clicked object with each button. The item ID is captured
    /// first. Branches that return (value change, compare, rune, lock, set question, storage move)
    /// keep the dialog open, and all others fall through to fadeOutEffect. A sell or disassemble
    /// blocked by the lock check still closes the dialog after showing its error.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        ItemID itemIDSaved = m_selectedItem.ID;

        if (m_sellButton != null && target == m_sellButton.gameObject)
        {
            if (!CheckItemLockStat())
                CreateItemSellDialog(itemIDSaved);
        }
        else if (target == m_itemUpgradeButton.gameObject)
        {
            // Items other than SS open the forge upgrade dialog.
            if (m_selectedItem.Info.Grade != GradeType.SS)
            {
                var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
                action.Execute(ForgeMenuDialogType.Upgrade, itemIDSaved);
            }
            else
            {
                // The upgrade button opens the kingdom stone dialog of the stone the SS item belongs to.
                OnCreateKingdomstoneInfoDialog(m_selectedItem);
            }


        }
        else if (target == m_equipButton.gameObject)
        {
            // An unequipped item is equipped. An item equipped in the current group, in FIRST or
            // in a stat costume slot is unequipped. An item equipped in another group is equipped
            // into the current one.
            if (!m_selectedItem.IsEquip)
                OnClickEquipButton();
            else if (Engine.Instance.CurrentEquipmentSlotGroup == m_selectedItem.EquipmentSlotGroup || m_selectedItem.EquipmentSlotGroup == EquipmentSlotGroups.FIRST || m_selectedItem.EquipTargetIndex >= EquipIndex.StatCostumeWeapon)
                Engine.Instance.InventoryManager.ReqUnEquipItem(itemIDSaved);
            else
            {
                OnClickEquipButton();
            }
        }
        else if (m_allUnEquipButton != null && target == m_allUnEquipButton.gameObject)
        {
            // Asks for confirmation first. ReceiveItemAllUnEquipConfirmPacket runs only when the
            // notice is confirmed.
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.EquipSetAllRelease),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.UnEquip),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.EquipSetAllReleaseNotice), ReceiveItemAllUnEquipConfirmPacket);
        }
        else if (target == m_itemLevelUpButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.LevelUp, itemIDSaved);
        }
        else if (target == m_itemSynthesisButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.Synthetic, itemIDSaved);
        }
        else if (m_disassembleButton != null && target == m_disassembleButton.gameObject)
        {
            if (!CheckItemLockStat())
                CheckMythGradeItemSellHistory();
        }
        else if (m_optionChangeButton != null && target == m_optionChangeButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            // The dialog type depends on IsExistingItem, so the same button can open either option
            // change flow.
            action.Execute(IsExistingItem() ? ForgeMenuDialogType.ExistingOptionChange : ForgeMenuDialogType.OptionChange, itemIDSaved);
        }
        else if (m_magicChagneButton != null && target == m_magicChagneButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.MagicChange, itemIDSaved);
        }
        else if (m_valueChangeButton != null && target == m_valueChangeButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.ValueChange, itemIDSaved);
            return;
        }
        else if (m_showMyItemButton != null && m_showMyItemButton.gameObject == target)
        {
            OnClickShowMyItemButtonDelegate(m_selectedItem.EquipTargetIndex);
            return;
        }
        else if (m_runeEquipButton != null && m_runeEquipButton.gameObject == target)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.ItemSocket, m_selectedItem.ID);
            return;
        }
        else if (target == m_lockButton.gameObject)
        {
            OnClickItemLockButton();
            return;
        }
        else if (m_setQuestionButton != null && target == m_setQuestionButton.gameObject)
        {
            PrefixDataInfoDialog();
            return;
        }
        else if (m_StorageMoveButton != null && target == m_StorageMoveButton.gameObject)
        {
            // The first click only shows the one-time notice. The move happens on a later click.
            if (!IsShowFirstStorageMoveNotice())
                onSetStorageItemInfo();
            return;
        }
        else if (m_petEvolveButton != null && target == m_petEvolveButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.PetEvolution, m_selectedItem.ID);
        }
        else if (m_petUpgradeButton != null && target == m_petUpgradeButton.gameObject)
        {
            var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
            action.Execute(ForgeMenuDialogType.PetUpgrade, m_selectedItem.ID);
        }

        fadeOutEffect();
    }

    /// <summary>
    /// ToEquipIndex gives the candidate slots for the item type. A costume lets the player choose
    /// between its first two slots in a two-button dialog, and any other item goes to the first
    /// slot. The lambdas read m_selectedItem when clicked, not when the dialog is created.
    /// </summary>
    private void OnClickEquipButton()
    {
        var equipIndexs = ItemTypeHelper.ToEquipIndex(m_selectedItem.Info.Type);

        if (m_selectedItem.Info.Category == ItemCategory.Costume)
        {
            var context = UIStringDatas.GetStringData(UIStringDatas.StringData.CostumeSelectEquipSlot) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CostumeSelectEquipSlotTip);

            Engine.Instance.UIContainer.CreateNormalTwoButtonDialog(UIStringDatas.GetStringData(UIStringDatas.StringData.Equip),
                                                                                  context,
                                                                                  UIStringDatas.GetStringData(UIStringDatas.StringData.CostumeValueSlot),
                                                                                  UIStringDatas.GetStringData(UIStringDatas.StringData.CostumeLookSlot), () =>
                                                                                      {
                                                                                          Engine.Instance.InventoryManager.ReqEquipItem(m_selectedItem.ID, equipIndexs[0]);
                                                                                      }, () =>
                                                                                      {
                                                                                          Engine.Instance.InventoryManager.ReqEquipItem(m_selectedItem.ID, equipIndexs[1]);
                                                                                      }, null);

        }
        else
        {
            Engine.Instance.InventoryManager.ReqEquipItem(m_selectedItem.ID, equipIndexs[0]);
        }
    }

    /// <summary>
    /// Runs after the unequip-all notice is confirmed. It passes true to the unequip request,
    /// unlike the single unequip in OnButtonClick.
    /// </summary>
    private void ReceiveItemAllUnEquipConfirmPacket()
    {
        var itemID = m_selectedItem.ID;
        Engine.Instance.InventoryManager.ReqUnEquipItem(itemID, true);
    }

    /// <summary>
    /// Shows a one-time warning before the first disassembly of an SSS, SSS_2 or SSS_3 item, and of
    /// an SS HeirEquip item. Each has its own flag. The flag is saved as soon as the notice
    /// appears, before the player confirms, and the disassemble dialog opens from the notice's
    /// callback. For example, the first SSS_2 disassembly shows the notice, and the second goes
    /// straight to ItemDisassembleRequest.
    /// </summary>
    private void CheckMythGradeItemSellHistory()
    {
        if (LocalDataContainer.ExtremityGradeItemSellRecoardState == HasSellRecoard.No && m_selectedItem.Info.Grade == GradeType.SSS)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Ultimate1DecomposeNotice), ItemDisassembleRequest);
            LocalDataContainer.ExtremityGradeItemSellRecoardState = HasSellRecoard.Yes;
            LocalDataContainer.SaveData();
        }
        else if (LocalDataContainer.Extremity2GradeItemSellRecoardState == HasSellRecoard.No && m_selectedItem.Info.Grade == GradeType.SSS_2)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Ultimate2DecomposeNotice), ItemDisassembleRequest);
            LocalDataContainer.Extremity2GradeItemSellRecoardState = HasSellRecoard.Yes;
            LocalDataContainer.SaveData();
        }
        else if (LocalDataContainer.Extremity3GradeItemSellRecoardState == HasSellRecoard.No && m_selectedItem.Info.Grade == GradeType.SSS_3)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Ultimate3DecomposeNotice), ItemDisassembleRequest);
            LocalDataContainer.Extremity3GradeItemSellRecoardState = HasSellRecoard.Yes;
            LocalDataContainer.SaveData();
        }
        else if (LocalDataContainer.HeirEquipItemSellRecoardRecoardState == HasSellRecoard.No && m_selectedItem.Info.Grade == GradeType.SS && m_selectedItem.Info.NativeCategory == ItemCategory.HeirEquip)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.ImortalPartsNotice), ItemDisassembleRequest);
            LocalDataContainer.HeirEquipItemSellRecoardRecoardState = HasSellRecoard.Yes;
            LocalDataContainer.SaveData();
        }
        else
        {
            ItemDisassembleRequest();
        }
    }

    private void ItemDisassembleRequest()
    {
        CreateItemDisassembleDialog(m_selectedItem.ID);
    }

    /// <summary>
    /// While the set-effect button is held, shows a tooltip with the tier lines joined by newlines
    /// and no trailing newline. The X position scales half the UI root's manual width by the
    /// button's world x times the camera's height-to-width ratio. For example, with world x 0.5, a
    /// 1920 by 1080 camera and manual width 1280, wh is 0.28125 and x is 640 times that, 180. Y is
    /// half the manual height times world y.
    /// </summary>
    public void OnButtonPress(GameObject target)
    {
        if (target == m_showSetEffectButton.gameObject)
        {          
            if (m_tooltip != null)
                return;           

            // Tab index 0 gives the enum value 0, and any other tab gives 1.
            var type = (ItemPrefixType)(m_tabContainer.selectedTabbuttonIndex == 0 ? 0 : 1);

            var data = GetSelectItemPrefixData(type);

            if (data == null)
                return;

            var prefixStr = string.Empty;
            var uiContainer = Engine.Instance.UIContainer;
            for (int i = 0; i < data.Length; i++)
                prefixStr += (i != data.Length - 1) ? data[i] + "\n" : data[i];

            Vector3 targetPos = target.transform.position;

            float wh = (target.transform.position.x) * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
            int xPos = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;

            int yPos = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualHeight / 2;

            var prebuiltContextString = prefixStr;
            
            m_tooltip = Engine.Instance.UIContainer.CreateTooltipRenderer(prebuiltContextString, (int)(xPos * wh), (int)(yPos * targetPos.y), false, false);
        }
    }

    /// <summary>
    /// Disposes the tooltip when the set-effect button is released. The field is not cleared here.
    /// </summary>
    public void OnButtonRelease(GameObject target)
    {
       
        if (target == m_showSetEffectButton.gameObject)
        {
            if (m_tooltip == null)
                return;

            m_tooltip.DisposeDialog();
        }
    }

    /// <summary>
    /// Returns true, after showing an error notice, when the item is locked. Sell and disassemble
    /// skip their action on true.
    /// </summary>
    private bool CheckItemLockStat()
    {
        if (m_selectedItem.ItemLock)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL,
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Error),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                            UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotDisassembleOrSell), null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Holds the lock state that was requested, from the request until the confirm arrives.
    /// </summary>
    bool isItemLock;

    /// <summary>
    /// Requests the opposite of the current lock state. Local state stays unchanged until the
    /// server confirms, and the request runs as a coroutine on this component.
    /// </summary>
    private void OnClickItemLockButton()
    {
        isItemLock = !m_selectedItem.ItemLock;

        ServerLibrary.Packets.ItemLockRequestPacket packet = new ServerLibrary.Packets.ItemLockRequestPacket();
        packet.ItemID = m_selectedItem.ID;
        packet.ItemLock = isItemLock;
        var boomerang = new PacketBoomerangForGameServer<ServerLibrary.Packets.ItemLockRequestPacket, ServerLibrary.Packets.ItemLockConfirmPacket>(packet);

        StartCoroutine(boomerang.Go(this, OnItemLockConfirmReceived));
    }

    /// <summary>
    /// Applies the requested lock state only on Success, then refreshes the lock widgets and the
    /// inventory view. Any other result leaves everything unchanged.
    /// </summary>
    private void OnItemLockConfirmReceived(ServerLibrary.Packets.ItemLockConfirmPacket packet)
    {
        if (ItemLockConfirmPacket.ResultType.Success == packet.Result)
        {
            m_selectedItem.ItemLock = isItemLock;
            SetItemLockButton();

            if (OnRefreshIventory != null)
                OnRefreshIventory();
        }
    }

    /// <summary>
    /// In the player's own inventory, shows the lock state on the renderer, the effect and the icon
    /// (closed icon 23 wide, open icon 28). Elsewhere the lock button is hidden.
    /// </summary>
    private void SetItemLockButton()
    {
        if (m_isOnMyInven)
        {
            m_inventoryRenderer.m_itemLock.SetActive(m_selectedItem.ItemLock);
            m_lockEffect.SetActive(m_selectedItem.ItemLock);
            m_lockIcon.spriteName = m_selectedItem.ItemLock ? "inven_lock_close" : "inven_lock_open";
            m_lockIcon.width = m_selectedItem.ItemLock ? 23 : 28;
        }
        else
        {
            m_lockButton.gameObject.SetActive(m_isOnMyInven);
        }
    }

    /// <summary>
    /// Casts the menu index straight to ForgeMenuDialogType, runs that forge action on the given
    /// item, then closes the dialog.
    /// </summary>
    private void OnForgeMenuClick(int index, ItemID targetId)
    {
        var action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
        action.Execute((ForgeMenuDialogType)index, targetId);

        fadeOutEffect();
    }

    /// <summary>
    /// Clicking the story panel hides it, and any other target shows it.
    /// </summary>
    public void ItemInfoVisible(GameObject target)
    {
        if (target == m_itemStoryObject)
        {
            m_itemStoryObject.gameObject.SetActive(false);
        }
        else
        {
            m_itemStoryObject.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Sets the tab captions and subscribes the tab handler. It returns early when the container
    /// already has tab buttons, so in that case the handler is not subscribed again on later
    /// SetData calls.
    /// </summary>
    private void CreateOptionTabButton()
    {
        if (m_tabContainer.tabbuttons.Count > 0)
            return;

        string[] btText = new string[2]{ UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption), UIStringDatas.GetStringData(UIStringDatas.StringData.FinalityOption) };

        // For X-grade items, the second tab is labelled as the unique option tab instead of the
        // finality option.
        if (m_selectedItem.Info.Grade == GradeType.X)
        {
            btText[0] = UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption);
            btText[1] = UIStringDatas.GetStringData(UIStringDatas.StringData.UniqueOptionLabel);
        }

        m_tabContainer.SetTabbuttonText(btText);
        m_tabContainer.OnTabSelected += OnClickOptionTabButton;
    }

    /// <summary>
    /// Forces tab 0 and runs the handler directly. The second tab is disabled and made almost
    /// invisible below SSS grade, so the tab container must hold at least two buttons.
    /// </summary>
    private void SetOptionTabButton()
    {
        m_tabContainer.selectedTabbuttonIndex = 0;
        OnClickOptionTabButton(0);

        m_tabContainer.tabbuttons [ 1 ].GetComponent<UIButton> ().enabled     = m_selectedItem.Info.Grade >= GradeType.SSS;
        m_tabContainer.tabbuttons [ 1 ].GetComponent<UIToggle> ().enabled     = m_selectedItem.Info.Grade >= GradeType.SSS;
        m_tabContainer.tabbuttons [ 1 ].GetComponent<UISprite> ().alpha       = m_selectedItem.Info.Grade >= GradeType.SSS ? 1 : 0.005f;
    }

    /// <summary>
    /// True only when the item is equipped and belongs to the current equipment slot group.
    /// </summary>
    private bool CheckEquipmentGroup(ServerLibrary.Packets.InventoryItem item)
    {
        if (item.IsEquip)
        {
            if (Engine.Instance.CurrentEquipmentSlotGroup == item.EquipmentSlotGroup)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Refreshes the panel for a tab. The set-effect widgets hide only on the second tab of an
    /// X-grade item. Weapon and defence gear show the legend option at SSS and above, and the
    /// locked text otherwise. The set effect is then recomputed, and option change is hidden when
    /// buttons are disabled, the item has no dynamic options, the second tab is active, or the item
    /// is a costume.
    /// </summary>
    public void OnClickOptionTabButton(int index)
    {
        if (m_selectedItem.Info.Grade == GradeType.X && index == 1)
        {
            OnSetItemEffectContainerState(false);
        }
        else if (index == 0)
            OnSetItemEffectContainerState(true);
        else
            OnSetItemEffectContainerState(true);

        m_itemDescLabel.text = m_selectedItem.UniqueDescAppendValue;


        if (m_selectedItem.Info.Category == ItemCategory.WeaponGear || m_selectedItem.Info.Category == ItemCategory.DefenceGear)
        {
            if ((int)m_selectedItem.Info.Grade >= (int)GradeType.SSS)
            {
                m_itemLegendDescValueLabel.text = m_selectedItem.LegendOptionDescAppendValue;
                m_itemLegendDescValueLabel.applyGradient = true;
            }
            else
            {
                m_itemLegendDescValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UniqueOptionLocked);
                m_itemLegendDescValueLabel.applyGradient = false;
            }
        }

        SetPartsData(m_selectedItem);

        if (m_optionChangeButton != null)
        {
            var on = true;

            if (m_backupButtonState)
                on = false;
            else if (m_selectedItem.DynamicOptions.Length == 0)
                on = false;
            else if (index == 1)
                on = false;

            if (m_selectedItem.Info.NativeCategory == ItemCategory.Costume)
                on = false;

            m_optionChangeButton.gameObject.SetActive(on);

            if (m_magicChagneButton != null)
                m_magicChagneButton.gameObject.SetActive(on && !IsExistingItem());
        }

        // The captions are rebuilt on every tab change using the same X-grade rule as
        // CreateOptionTabButton.
        string[] btText = new string[2] { UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption), UIStringDatas.GetStringData(UIStringDatas.StringData.FinalityOption) };

        if (m_selectedItem.Info.Grade == GradeType.X)
        {
            btText[0] = UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption);
            btText[1] = UIStringDatas.GetStringData(UIStringDatas.StringData.UniqueOptionLabel);
        }

        m_tabContainer.SetTabbuttonText(btText);
    }

    /// <summary>
    /// Shows or hides every set-effect widget together. When hiding, it deactivates the labels and
    /// icon anchor, disables the question button and set-effect button, and drops the two sprites
    /// to zero alpha.
    /// </summary>
    public void OnSetItemEffectContainerState(bool state)
    {
        if (state)
        {
            m_showSetEffectButton.isEnabled = true;
            m_setEffectAnchorSeticonObject.SetActive(true);
            m_setEffectDescLabel.gameObject.SetActive(true);
            m_setEffectShowLabel.gameObject.SetActive(true);
            m_setEffectSetTitleLabel.gameObject.SetActive(true);
            m_setQuestionButton.GetComponent<UIButton>().enabled = true;
            m_setEffectBackgroundSprite.alpha = 1f;
            m_setEffectSpriteLight2Sprite.alpha = 1f;
        }
        else
        {
            m_setEffectAnchorSeticonObject.SetActive(false);
            m_setEffectDescLabel.gameObject.SetActive(false);
            m_setEffectShowLabel.gameObject.SetActive(false);
            m_setEffectSetTitleLabel.gameObject.SetActive(false);
            m_setQuestionButton.GetComponent<UIButton>().enabled = false;
            m_setEffectBackgroundSprite.alpha = 0f;
            m_setEffectSpriteLight2Sprite.alpha = 0f;
            m_showSetEffectButton.isEnabled = false;
        }
    }

    /// <summary>
    /// Returns true only the first time, after saving the flag and showing the notice. Every later
    /// call returns false, so the move can proceed.
    /// </summary>
    bool IsShowFirstStorageMoveNotice()
    {
        if (LocalDataContainer.StorageMoveState)
            return false;

        LocalDataContainer.StorageMoveState = true;
        LocalDataContainer.SaveData();

        Engine.Instance.UIContainer.CreatePassTicketNoticeDialog(null, false, true);

        return true;
    }

    /// <summary>
    /// Moves at once when storage info is already loaded. Otherwise it requests the info and moves
    /// in the callback.
    /// </summary>
    void onSetStorageItemInfo()
    {
        if (Engine.Instance.StorageManager.StorageFilled)
        {
            onMoveItem();
        }
        else
        {
            Engine.Instance.StorageManager.ReqStorageInfo(() => onMoveItem());

        }
    }

    /// <summary>
    /// An invalid ID sends nothing and leaves the dialog open. Otherwise it requests the move into
    /// shared storage and closes the dialog.
    /// </summary>
    void onMoveItem()
    {
        ItemID itemID = m_selectedItem.ID;

        if (itemID != ItemID.Invalid)
        {
            Engine.Instance.InventoryManager.ReqSharedStorageItem(itemID, SharedStorageType.PUT);
            fadeOutEffect();
        }
    }

    /// <summary>
    /// Fades out with zero duration, disposes any open tooltip, then notifies OnFadeOut if it is
    /// set.
    /// </summary>
    protected void fadeOutEffect()
    {
        base.fadeOutEffect(0f);

        if (m_tooltip != null)
            m_tooltip.DisposeDialog();
        if (OnFadeOut != null)
        {
            OnFadeOut();
        }
    }

    /// <summary>
    /// A null argument is replaced with an empty array so that the re-indexing loop sees a length
    /// of 0 instead of failing.
    /// </summary>
    public void SetEquipItems(ServerLibrary.Packets.InventoryItem[] equipItems)
    {
        if (equipItems != null)
        {
            m_equipedItems = equipItems;
        }
        else
        {
            m_equipedItems = new ServerLibrary.Packets.InventoryItem[0];
        }
    }

}
