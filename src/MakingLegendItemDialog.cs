/*
 * Crafting screen that turns an owned item into a new item with a chosen attribute recipe and
 * chosen options. SetItemList fills a wrapped list with eligible bag items. Clicking one resolves
 * a production group, with cloaks first going through a type-select dialog, and the group fills an
 * attribute popup. Picking an attribute sets m_selectedItemProducedInfo, the materials, the price
 * and an option popup, and the option toggles fill m_selectedOptions. Those two fields decide the
 * making buttons, which open a confirmation popup; on confirm one request packet is sent, and a
 * success reply updates the inventory and resets the screen.
 */
using System;
using System.Collections.Generic;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

public class MakingLegendItemDialog : MonoBehaviour
{
    /// <summary>
    /// Fields for the list of items that can serve as the crafting base, with its prompt and
    /// empty-list labels.
    /// </summary>
    [Header("장비 선택")]
    public InventoryRenderer m_invnentoryRendererPrefab;
    public UIScrollView m_uiScrollView;
    public UIWrapContentEx m_wrapContent;
    public UILabel m_possibleItemListLabel;
    public UILabel m_selectPossibleItemLabel;
    public UILabel m_emptyLabel1;
    public UILabel m_emptyLabel2;

    /// <summary>
    /// Fields for the attribute popup, whose grid of MakingAttributeRenderer entries grows on
    /// demand, and for the slot where the chosen base item is drawn.
    /// </summary>
    [Header("속성 선택")]
    public GameObject m_attributeChoicePopup;
    public InventoryRenderer m_inventoryRendererPrefab;
    public MakingAttributeRenderer m_makingAttributeRendererPrefab;
    public Transform m_inventoryRendererPos;
    public UIScrollView m_attributeUiScrollView;
    public UIGrid m_attributeUiGrid;
    public UIButton m_attributeCloseButton;
    public UILabel m_attributeOptionTitle;

    [Header("옵션 선택")]
    public GameObject m_optionListPopup;
    public MakingLegendItemsOptionPenderer m_optionRendererPrefab;
    public UIScrollView m_optionUiScrollView;
    public UIGrid m_optionUiGrid;
    public UIButton m_optionCloseButton;
    public UIButton m_changeOptionButton;
    public UILabel m_changeOptionButtonLabel;
    public UILabel m_selectOptionTitleLabel;
    public UILabel m_selectOptionTipLabel;

    /// <summary>
    /// Fields shared by every step: material slots, summary labels and the free and paid making
    /// buttons, of which SetMakingButtonState shows exactly one.
    /// </summary>
    [Header("공통")]
    public MakingLegendItemMaterialRenderer m_materialRendererPrefab;
    /// <summary>
    /// Awake creates one material renderer under each of these anchors, so this length is the
    /// number of material slots.
    /// </summary>
    public Transform[] m_materialRendererPos;
    public UILabel m_itemTitleLabel;
    public UILabel m_itemDescLabel;
    public UILabel m_emptyDescLabel;
    public UILabel m_itemValueLabel;
    public UILabel m_itemOptionsLabel;
    public GameObject m_itemTitleArrowObject;
    public UISprite m_itemAttributeLightSprite;
    public UITextureLoaderFromAssetBundle m_itemAttributeIcon;
    public UIButton m_makingFreeButton;
    public UILabel m_makingFreeButtonLabel;
    public UIButton m_makingButton;
    public UISprite m_makingTypeIcon;
    public UILabel m_makingPrice;
    public UILabel m_makingButtonLabel;
    public UILabel m_legendLevelLabel;

    /// <summary>
    /// Base item picked from the list. It is sent as the seed item and cleared when the attribute
    /// popup closes.
    /// </summary>
    private InventoryItem m_selectedInventoryItem;
    /// <summary>
    /// Production group of the base item. While it is non-null, RefreshData also redraws the
    /// material counts.
    /// </summary>
    private ItemProducedGroupTableInfo m_selectedGroupInfo;
    private List<MakingAttributeRenderer> m_attrubuteRenderers = new List<MakingAttributeRenderer>();
    private List<MakingLegendItemsOptionPenderer> m_optionRenderers = new List<MakingLegendItemsOptionPenderer>();
    private List<MakingLegendItemMaterialRenderer> m_materialRenderers = new List<MakingLegendItemMaterialRenderer>();
    /// <summary>
    /// Chosen attribute recipe. Null means nothing is chosen, which leaves the free button shown
    /// but disabled.
    /// </summary>
    private ItemProducedInfo m_selectedItemProducedInfo;
    /// <summary>
    /// Option IDs taken from the recipe's DynamicValues. AddOption keeps them unique and
    /// OnSelectOption caps their count at SelectDynamicOptionCount.
    /// </summary>
    private List<int> m_selectedOptions = new List<int>();
    private InventoryRenderer m_inventoryRenderer;
    /// <summary>
    /// Holds the crafted item from the success packet until the reward dialog, which opens from the
    /// result effect dialog's callback.
    /// </summary>
    private InventoryItem _tmpInventoryItem;

    private void OnEnable()
    {
        // Rebuilds the item list on equipment changes. The matching call in OnDisable passes
        // false, so the handler is attached only while the dialog is enabled.
        Engine.Instance.BetterEquipedItemManager.AddOrRemoveEquipEvent(SetItemList, true);
    }

    private void OnDisable()
    {
        Engine.Instance.BetterEquipedItemManager.AddOrRemoveEquipEvent(SetItemList, false);
    }

    private void Awake()
    {
        m_possibleItemListLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemPossibleItems);
        m_makingButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle);
        m_makingFreeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle);
        m_attributeOptionTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingAttributeOptionTitle);
        m_emptyLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemListEmptyMsg1);
        m_emptyLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemListEmptyMsg2);
        m_changeOptionButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemChangeOptionButton);
        m_emptyDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemEmmptyDesc);
        CreateMaterialRenderers();
    }

    public void SetData()
    {
        m_attributeChoicePopup.SetActive(false);
        m_optionListPopup.SetActive(false);
        SetEmptyMaterialData();
        SetItemList();
    }

    /// <summary>
    /// Redraws without dropping the selection: the attribute list only if its popup is open, and
    /// the material counts only while a group is selected.
    /// </summary>
    public void RefreshData()
    {
        SetItemList();
        if (m_attributeChoicePopup.activeSelf)
            SetAttributeListData();
        if (m_selectedGroupInfo != null)
            SetNeedMaterials();
        SetMakingButtonState();
    }

    private void CreateMaterialRenderers()
    {
        if (m_materialRendererPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 : MakingEquipmentMaterialRenderer");
            return;
        }

        for (var i = 0; i < m_materialRendererPos.Length; i++)
        {
            var materialRenderer = Instantiate(m_materialRendererPrefab);
            materialRenderer.transform.parent = m_materialRendererPos[i];
            materialRenderer.transform.localPosition = Vector3.zero;
            materialRenderer.transform.localScale = Vector3.one;
            m_materialRenderers.Add(materialRenderer);
        }
    }

    /// <summary>
    /// Keeps the items returned for GradeType.SS that are unequipped, unlocked, at level 10 or more
    /// and whose first production group ID is not -1. For example, a level 9 item or a locked item
    /// is left out.
    /// </summary>
    private void SetItemList()
    {
        m_wrapContent.onInitializeItem = OnInitializeItemRenderer;
        var items = Engine.Instance.InventoryManager.ExtractItemsBySelectedGradeOrHigher(GradeType.SS);
        var possibleItems = new List<InventoryItem>();

        for (var i = 0; i < items.Count; i++)
        {
            if (items[i].Info.ProducedGroupIDs[0] == -1 || items[i].Level < 10)
                continue;

            if (items[i].IsEquip == false && items[i].ItemLock == false)
                possibleItems.Add(items[i]);
        }

        m_wrapContent.SetDatas<InventoryItem>(possibleItems);
    }

    private void OnInitializeItemRenderer(GameObject go, int wrapIndex, int realIndex, object data)
    {
        go.GetComponent<InventoryRenderer>().setData(data as InventoryItem, OnInventoryItemClick);
    }

    /// <summary>
    /// Returns the summary to its unselected state. The recipe is dropped, the prompt shows, and
    /// the base item slot, light, icon and grade label hide. The price reads 0, and the picked
    /// options are cleared before the buttons are recomputed.
    /// </summary>
    private void SetEmptyMaterialData()
    {
        foreach (var t in m_materialRenderers)
        {
            t.SetEmptyMaterailData();
        }
        // Cleared before InactiveOptionList and SetMakingButtonState, so the option count labels
        // are not rewritten and the making button ends up disabled.
        m_selectedItemProducedInfo = null;
        m_itemTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemEmmptyTitle);
        m_selectPossibleItemLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingSelectPossibleItem);
        m_itemDescLabel.text = string.Empty;

        m_changeOptionButton.gameObject.SetActive(false);
        m_emptyDescLabel.gameObject.SetActive(true);
        m_selectPossibleItemLabel.gameObject.SetActive(true);
        m_inventoryRendererPos.gameObject.SetActive(false);
        m_itemValueLabel.text = string.Empty;
        m_itemOptionsLabel.text = string.Empty;
        m_itemTitleArrowObject.SetActive(false);
        m_itemAttributeLightSprite.gameObject.SetActive(false);
        m_makingPrice.text = "0";
        m_makingTypeIcon.spriteName = string.Empty;
        m_itemAttributeIcon.SetTextureName(string.Empty);

        InactiveOptionList();
        SetMakingButtonState();
        // With no recipe and no options, this leaves the change-option button disabled.
        SetChangeOptionButtonState(true);
        m_legendLevelLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resolves the clicked bag item and its production group. Cloaks let the user choose among all
    /// their group IDs in a dialog that calls back into SetMaterials. Other types go straight to
    /// the first group.
    /// </summary>
    private void OnInventoryItemClick(ItemID itemID)
    {
        m_selectedInventoryItem = Engine.Instance.InventoryManager.GetBagItem(itemID);
        if (m_selectedInventoryItem == null)
        {
            Util.DevLog("아이템 정보를 찾을 수 없음. ItemID : " + itemID);
            return;
        }

        var groupIds = m_selectedInventoryItem.Info.ProducedGroupIDs;
        if (groupIds.Length == 0)
        {
            Util.DevLog("제작 그룹 정보를 찾을 수 없음. Item ID : " + itemID);
            return;
        }            
        if (m_selectedInventoryItem.Info.Type == ItemType.Cloak)
        {
            Engine.Instance.UIContainer.CreateMakingTypeSelectDialog(groupIds, SetMaterials);
            return;
        }
        SetMaterials(groupIds[0]);
    }

    /// <summary>
    /// The order matters. SetAttributeListData opens the attribute popup, and opening it runs
    /// SetEmptyMaterialData, which hides the base item slot. SetSelectedItem therefore has to run
    /// afterwards to show the item again.
    /// </summary>
    private void SetMaterials(int groupId)
    {
        m_selectedGroupInfo = ItemProducedGroupTable.GetByGroupID(groupId);

        if (m_selectedGroupInfo == null)
        {
            Util.DevLog("제작 그룹 정보를 찾을 수 없음. producedGroupId : " + groupId);
            return;
        }
        SetAttributeListData();
        SetSelectedItem();
    }

    /// <summary>
    /// Shows the base item with its value and option text. For cloaks only, it also shows the grade
    /// of the item made by the group's first recipe.
    /// </summary>
    private void SetSelectedItem()
    {
        if (m_inventoryRenderer == null)
            m_inventoryRenderer = CreateInventoryRenderer();

        m_inventoryRendererPos.gameObject.SetActive(true);
        m_selectPossibleItemLabel.gameObject.SetActive(false);
        m_inventoryRenderer.setData(m_selectedInventoryItem);
        m_itemValueLabel.text = m_selectedInventoryItem.GetValueDesc();
        m_itemOptionsLabel.text = m_selectedInventoryItem.UniqueDescAppendValue;

        if (m_selectedInventoryItem.Info.Type != ItemType.Cloak)
            return;

        var attributeInfo = ItemProducedTable.GetByProduceID(m_selectedGroupInfo.ItemProducedIDs[0]);
        var itemInfo = ItemTable.GetItemInfo(new ItemTableID(attributeInfo.RewardID));

        if (itemInfo == null)
            return;

        m_legendLevelLabel.text = UIDefines.SystemGradeToDisplayGrade(itemInfo.Grade);
        m_legendLevelLabel.gameObject.SetActive(true);
    }

    private InventoryRenderer CreateInventoryRenderer()
    {
        if (m_inventoryRendererPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 : InventoryRenderer");
            return null;
        }
        var renderer = Instantiate(m_inventoryRendererPrefab);
        renderer.transform.parent = m_inventoryRendererPos;
        renderer.transform.localPosition = Vector3.zero;
        renderer.transform.localScale = Vector3.one;
        renderer.transform.localScale = Vector3.one;
        return renderer;
    }


    /// <summary>
    /// New entries start hidden, so slots created only to reach a later index stay invisible.
    /// </summary>
    private void CreateAttributeRenderer()
    {
        var attributeRenderer = Instantiate(m_makingAttributeRendererPrefab);
        attributeRenderer.transform.parent = m_attributeUiGrid.transform;
        attributeRenderer.transform.localPosition = Vector3.zero;
        attributeRenderer.transform.localScale = Vector3.one;
        attributeRenderer.gameObject.SetActive(false);
        m_attrubuteRenderers.Add(attributeRenderer);
    }

    /// <summary>
    /// Keeps each renderer's index equal to its recipe position and skips -1 entries. For IDs [5,
    /// -1, 7], renderer 0 shows 5, renderer 1 is created but stays hidden, and renderer 2 shows 7.
    /// An empty ID list returns before the popup opens.
    /// </summary>
    private void SetAttributeListData()
    {
        InactiveAttributeRenderers();
        var producedIds = m_selectedGroupInfo.ItemProducedIDs;
        if (producedIds.Length <= 0)
            return;
        
        for (var i = 0; i < producedIds.Length; i++)
        {
            if (producedIds[i] == -1)
                continue;
            while (m_attrubuteRenderers.Count <= i)
                CreateAttributeRenderer();
            
            var producedInfo = ItemProducedTable.GetByProduceID(m_selectedGroupInfo.ItemProducedIDs[i]);
            m_attrubuteRenderers[i].SetData(producedInfo, OnClickAttributeRenderer);
            m_attrubuteRenderers[i].gameObject.SetActive(true);
        }
        m_attributeUiGrid.Reposition();
        m_attributeUiScrollView.SetDragAmount(0f, 0f, false);
        m_attributeUiScrollView.ResetPosition();

        SetActiveAttributeChoicePopup(true);
    }

    private void InactiveAttributeRenderers()
    {
        for (var i = 0; i < m_attrubuteRenderers.Count; i++)
        {
            m_attrubuteRenderers[i].GetComponent<UIToggle>().value = false;
            m_attrubuteRenderers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only on a real change. Closing drops the base item and group, and both opening and
    /// closing reset the summary through SetEmptyMaterialData.
    /// </summary>
    private void SetActiveAttributeChoicePopup(bool val)
    {
        if (m_attributeChoicePopup.activeSelf == val)
            return;
        
        if (val == false)
        {
            m_selectedInventoryItem = null;
            m_selectedGroupInfo = null;
        }
        m_attributeChoicePopup.SetActive(val);
        SetEmptyMaterialData();
    }

    /// <summary>
    /// Applies the chosen recipe: options reset, the light colour and icon follow it, the option
    /// popup opens, materials and price fill in, and the title shows the gap between the base
    /// item's value and the crafted item's maximum.
    /// </summary>
    private void OnClickAttributeRenderer(int producedId)
    {
        m_selectedItemProducedInfo = ItemProducedTable.GetByProduceID(producedId);

        if (m_selectedItemProducedInfo == null)
        {
            SetEmptyMaterialData();
            Util.DevLog("아이템 제작 정보를 찾을 수 없음. ProducedID : " + producedId);
            return;
        }
            
        // Runs after the recipe is set, so it also writes a 0-of-N option count for the new
        // recipe.
        InactiveOptionList();
        m_itemAttributeLightSprite.gameObject.SetActive(true);
        m_itemAttributeLightSprite.color = UIUnitConverter.GetLegendItemLightColor(m_selectedItemProducedInfo.LegendType);
        m_itemAttributeIcon.SetTextureName(m_selectedItemProducedInfo.Icon);
        SetOptionPopup();
        SetNeedMaterials();
        var itemInfo = ItemTable.GetItemInfo(new ItemTableID(m_selectedItemProducedInfo.RewardID));
        if (itemInfo == null)
        {
            Util.DevLog("제작 아이템 정보를 찾을 수 없음. ItemTableID : " + m_selectedItemProducedInfo.RewardID);
            return;
        }
        // With a maximum of 120 and a current value of 100, the title ends in " +20". When the
        // maximum is at or below the value, only a space comes before the delta, for example " -5"
        // or " 0".
        var value = m_selectedInventoryItem.GetValue();
        var delta = itemInfo.MaxValue - value;
        var deltaSymbol = itemInfo.MaxValue > value ? " +" : " ";
        m_itemTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MaingLegendItemMaxValue) + " " +
                                m_selectedInventoryItem.ValueTypeString + deltaSymbol + delta;
    }

    /// <summary>
    /// Fills one material slot for each of the recipe's stack materials and shows the currency icon
    /// and cost, so 12345 appears as "12,345". Without a recipe, the slots are left as they were.
    /// </summary>
    private void SetNeedMaterials()
    {
        if (m_selectedItemProducedInfo == null)
            return;
        
        var stacks = m_selectedItemProducedInfo.StackMaterials;
        for (var i = 0; i < stacks.Length; i++)
        {
            m_materialRenderers[i].SetData(stacks[i], OnClickMaterialItem);
        }
        m_makingTypeIcon.spriteName = UIUnitConverter.PurchaseTypeToIconImageString(m_selectedItemProducedInfo.NeedType);
        m_makingPrice.text = m_selectedItemProducedInfo.NeedCount.ToString("##,##0");
    }

    /// <summary>
    /// Shows one toggle per ID in DynamicValues and creates renderers as needed. Renderers beyond
    /// that count stay hidden from the InactiveOptionList call that ran before this. The tip label
    /// states how many options may be picked.
    /// </summary>
    private void SetOptionPopup()
    {
        var optionIDs = m_selectedItemProducedInfo.DynamicValues;
        for (var i = 0; i < optionIDs.Length; i++)
        {
            if (m_optionRenderers.Count <= i)
                CreateOptionRenderer(i);

            m_optionRenderers[i].SetData(optionIDs[i], OnSelectOption);
            m_optionRenderers[i].gameObject.SetActive(true);
        }
        m_optionUiGrid.Reposition();
        m_optionUiScrollView.ResetPosition();
        m_optionUiScrollView.SetDragAmount(0f, 0f, false);
        m_selectOptionTipLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemSelectOptionTip, m_selectedItemProducedInfo.SelectDynamicOptionCount);
        
        SetActiveOptionListPopup(true);
    }

    private void CreateOptionRenderer(int index)
    {
        if (m_optionRendererPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 : MakingLegendItemsOptionPenderer");
            return;
        }
        
        var optionRenderer = Instantiate(m_optionRendererPrefab);
        optionRenderer.transform.parent = m_optionUiGrid.transform;
        optionRenderer.transform.localPosition = Vector3.zero;
        optionRenderer.transform.localScale = Vector3.one;
        optionRenderer.name = "Renderer" + index;
        m_optionRenderers.Add(optionRenderer);
    }

    /// <summary>
    /// The change-option button is enabled only while the option popup is closed. The making
    /// buttons are recomputed on every open and close.
    /// </summary>
    private void SetActiveOptionListPopup(bool val)
    {
        SetMakingButtonState();
        SetChangeOptionButtonState(val == false);
        m_optionListPopup.SetActive(val);
    }

    /// <summary>
    /// Turning an option on when the limit is already reached flips the toggle back and changes
    /// nothing. For example, with a limit of 2 and two options picked, a third stays unchecked.
    /// Otherwise the list, the count labels and the making buttons follow the toggle.
    /// </summary>
    private void OnSelectOption(int optionID, UIToggle tartget)
    {
        if (tartget.value && m_selectedOptions.Count >= m_selectedItemProducedInfo.SelectDynamicOptionCount)
        {
            tartget.value = false;
            return;
        }

        if (tartget.value)
            AddOption(optionID);
        else
            RemoveOption(optionID);
        SetOptionDatas();
        SetMakingButtonState();
    }

    private void AddOption(int optionID)
    {
        if (m_selectedOptions.Contains(optionID))
            return;
        m_selectedOptions.Add(optionID);
    }

    /// <summary>
    /// Removes the first match. Since AddOption keeps IDs unique, there is at most one.
    /// </summary>
    private void RemoveOption(int optionID)
    {
        for (var i = 0; i < m_selectedOptions.Count; i++)
        {
            if (m_selectedOptions[i] != optionID) continue;
            m_selectedOptions.RemoveAt(i);
            return;
        }
    }

    /// <summary>
    /// Writes "selected of total" into both the summary and the popup title, and swaps the empty
    /// description for the change-option button.
    /// </summary>
    private void SetOptionDatas()
    {
        var selectedCount = m_selectedOptions.Count;
        var totalCount = m_selectedItemProducedInfo.SelectDynamicOptionCount;
        m_itemDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemSelectedOptionCount, selectedCount, totalCount);
        m_selectOptionTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemSelectOption, selectedCount, totalCount);
        m_changeOptionButton.gameObject.SetActive(true);
        m_emptyDescLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the free button when no recipe is chosen or the recipe costs nothing, and the paid
    /// button otherwise. The shown button is enabled only for a recipe that ItemProducedTable
    /// reports as makeable and with at least one option picked. Picking fewer than
    /// SelectDynamicOptionCount is accepted.
    /// </summary>
    private void SetMakingButtonState()
    {
        var isFreeChoice = true;

        if (m_selectedItemProducedInfo != null && m_selectedItemProducedInfo.NeedType != PurchaseType.Free)
            isFreeChoice = false;
        m_makingButton.gameObject.SetActive(!isFreeChoice);
        m_makingFreeButton.gameObject.SetActive(isFreeChoice);
        if (isFreeChoice)
            m_makingFreeButton.isEnabled = m_selectedItemProducedInfo != null &&
                                           ItemProducedTable.IsPossibleMaking(m_selectedItemProducedInfo.ItemProducedID) &&
                                           m_selectedOptions.Count > 0;
        else
            m_makingButton.isEnabled = m_selectedItemProducedInfo != null && ItemProducedTable.IsPossibleMaking(m_selectedItemProducedInfo.ItemProducedID) && m_selectedOptions.Count > 0;

    }

    private void SetChangeOptionButtonState(bool val)
    {
        m_changeOptionButton.isEnabled = val && (m_selectedOptions.Count > 0 || m_selectedItemProducedInfo != null);
    }

    /// <summary>
    /// Unchecks and hides every option renderer and forgets the picks. If a recipe is set, the
    /// count labels are refreshed to zero.
    /// </summary>
    private void InactiveOptionList()
    {
        for (var i = 0; i < m_optionRenderers.Count; i++)
        {
            var uiToggle = m_optionRenderers[i].GetComponentInChildren<UIToggle>();
            if (uiToggle != null)
                uiToggle.value = false;
            m_optionRenderers[i].gameObject.SetActive(false);
        }
        m_selectedOptions.Clear();

        if (m_selectedItemProducedInfo != null)
            SetOptionDatas();
    }

    /// <summary>
    /// Called from the confirmation popup. If the cost can't be paid, it shows a not-enough-goods
    /// dialog and stops. Otherwise it sends one request carrying the recipe, the base item and the
    /// option positions, and OnRecievedProducedPacket handles the reply.
    /// </summary>
    private void RequestMakingPacket(int producedID)
    {
        if (CheckEnoughGoods() == false)
            return;

        var requestPacket = new ItemProducedRequestPacket
        {
            ItemProducedID = m_selectedItemProducedInfo.ItemProducedID,
            ProducedCount = 1, // 한번만 요청 할수 있기 때문에 무조건 1개씩만 제작
            SeedItemID = m_selectedInventoryItem.ID,
            SelectPoss = ConvertByteArrayFromDinamicOptionIDs(),
        };

        var packetBoomerangForGameServer =
            new PacketBoomerangForGameServer<ItemProducedRequestPacket, ItemProducedConfirmPacket>(requestPacket);
        StartCoroutine(packetBoomerangForGameServer.Go(this, OnRecievedProducedPacket));
    }

    private bool CheckEnoughGoods()
    {
        if (UIUnitConverter.IsPossiblePurchase(m_selectedItemProducedInfo.NeedType, m_selectedItemProducedInfo.NeedCount) == false)
        {
            Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(
                0, m_selectedItemProducedInfo.NeedType, m_selectedItemProducedInfo.NeedCount, null);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only a Success result does anything. Stack counts are refreshed, new items are added, the
    /// materials and the base item are removed, and gold and gem are set. The first new item is
    /// kept for the reward dialog. The list is rebuilt, then both popups close, and closing the
    /// attribute popup clears the base item, the group and the summary.
    /// </summary>
    private void OnRecievedProducedPacket(ItemProducedConfirmPacket packet)
    {
        if (packet.Result == ItemProducedConfirmPacket.ResultType.Success)
        {
            var inventoryManager = Engine.Instance.InventoryManager;
            inventoryManager.RefreshStackItem(packet.MaterialInfos);
            inventoryManager.RefreshStackItem(packet.StackInventoryItems);
            inventoryManager.AddOrAppendItem(packet.InventoryItems);
            inventoryManager.RemoveItem(packet.ItemMaterialIDs);
            inventoryManager.RemoveItem(packet.SeedItemID);
            inventoryManager.CurrentGold = packet.Gold;
            inventoryManager.CurrentGem = packet.Gem;
            _tmpInventoryItem = packet.InventoryItems[0];
            CreateResutEffectDialog();
            SetItemList();
            // 옵션 선택 창 닫기
            SetActiveOptionListPopup(false);
            // 아이템 변환 창 닫기
            SetActiveAttributeChoicePopup(false);
        }
    }

    private void CreateResutEffectDialog()
    {
        Engine.Instance.UIContainer.CreateMakingResultEffectDialog(CreateRewardItemDialog);
    }

    /// <summary>
    /// Runs as the result effect dialog's callback and releases the held item after handing it
    /// over.
    /// </summary>
    private void CreateRewardItemDialog()
    {
        Engine.Instance.UIContainer.CreateItemBuyResultDialog(_tmpInventoryItem, UIDefines.ItemRecieveType.Making, null);
        _tmpInventoryItem = null;
    }

    /// <summary>
    /// Sends positions in DynamicValues rather than option IDs, in DynamicValues order. With
    /// DynamicValues [301, 305, 309] and picks [309, 301], the result is the bytes {0, 2}.
    /// </summary>
    private byte[] ConvertByteArrayFromDinamicOptionIDs()
    {
        var optionList = new List<byte>();
        var selectableOptionIndex = m_selectedItemProducedInfo.DynamicValues;
        for (var i = 0; i < selectableOptionIndex.Length; i++)
        {
            if (m_selectedOptions.Contains(selectableOptionIndex[i]))
                optionList.Add((byte) i);
        }

        return optionList.ToArray();
    }

    /// <summary>
    /// One handler for every button, matched by GameObject. The making buttons send nothing
    /// directly: they open the confirmation popup with the current recipe and picked IDs, and
    /// RequestMakingPacket runs on confirm.
    /// </summary>
    public void OnClickButton(GameObject targetGameObject)
    {
        if (m_changeOptionButton.gameObject == targetGameObject)
        {
            SetActiveOptionListPopup(true);
        }
        else if (m_optionCloseButton.gameObject == targetGameObject)
        {
            SetActiveOptionListPopup(false);
        }
        else if (m_attributeCloseButton.gameObject == targetGameObject)
        {
            SetActiveAttributeChoicePopup(false);
        }
        else if (m_makingButton.gameObject == targetGameObject || m_makingFreeButton.gameObject == targetGameObject)
        {
            Engine.Instance.UIContainer.CreateMakingLegendItemResultPopup(
                m_selectedItemProducedInfo, 
                m_selectedOptions.ToArray(),
                RequestMakingPacket);
        }
    }

    private void OnClickMaterialItem(StackItemTableID stackItemTableId, int needCount)
    {
        Engine.Instance.UIContainer.CreateMakingMaterialInfoDialog(stackItemTableId);
    }
}
