/*
 * Runs a forge dialog that either upgrades a stack item (runes, special runes or seal stones)
 * using several same-grade materials, or converts it using exactly one material. SetData picks the
 * mode, the cost and the labels, then OnRefresh rebuilds the scrollable material list from the
 * inventory, with the selected item's own copy taken out. Clicks on list renderers go through
 * InventoryClick and AddMaterialEquipSlot, and slot minus buttons go through RemoveStackItem. Both
 * paths keep m_selectedMaterialItems, the renderer counts and the visible material slots in step.
 * The action button sends an upgrade or change request, and the confirm handler updates the local
 * inventory counts and then plays an effect.
 */
#pragma warning disable 1591

using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;

public class StackItemChangeDialog : MaterialScrollView, ForgeLinker
{
    /// <summary>
    /// Drives one visible material slot. It holds an equip-slot renderer, created lazily and
    /// parented under pos, plus a minus marker and a grade-coloured frame.
    /// </summary>
    [System.Serializable]
    public class MaterialGameObject
    {
        public Transform pos;
        public GameObject minus;
        public UISprite hightGradeLine;

        private InventoryEquipSlot m_rendererInfo = null;
        private StackItemTableID m_equipItemID;

        /// <summary>
        /// A slot's renderer is created once on first use and kept afterwards. SetSlotData
        /// dereferences it, so InstantiateRenderer must run before the first SetSlotData.
        /// </summary>
        public bool IsInstantiateRenderer { get { return m_rendererInfo != null; } }

        public StackItemTableID StackItemID
        {
            get
            {
                // Reports Invalid until a renderer exists, even if an ID was stored earlier.
                return m_rendererInfo == null ? StackItemTableID.Invalid : m_equipItemID;
            }
        }

        public void InstantiateRenderer(InventoryEquipSlot slot, float scaleValue)
        {
            m_rendererInfo = slot;
            m_rendererInfo.transform.parent = pos.transform;
            m_rendererInfo.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
            // The renderer is placed at (1,1,1) relative to pos, not at the origin.
            m_rendererInfo.transform.localPosition = Vector3.one;
        }

 
        /// <summary>
        /// Clears the slot but keeps its renderer, which is hidden and emptied so it can be reused.
        /// </summary>
        public void SetEmptySlot()
        {
            m_equipItemID = StackItemTableID.Invalid;
            minus.SetActive(false);
            hightGradeLine.spriteName = UIDefines.SlotHighGradeBGSelect(GradeType.None);

            if (m_rendererInfo != null)
            {
                m_rendererInfo.EmptyData();
                m_rendererInfo.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The action is handed to the renderer; this dialog passes RemoveStackItem so that tapping
        /// a filled slot returns the material to the list.
        /// </summary>
        public void SetSlotData(StackInventoryItem item, System.Action<StackInventoryItem> action)
        {
            m_equipItemID = item.StackItemTableID;
            m_rendererInfo.gameObject.SetActive(true);
            m_rendererInfo.SetData(item, action, true);
            minus.SetActive(true);
            hightGradeLine.spriteName = UIDefines.SlotHighGradeBGSelect(item.Info.Grade);
        }
    }

    /// <summary>
    /// Fields shared by both upgrade and change modes.
    /// </summary>
    [Header("공통")]
    public InventoryRenderer m_itemRendererPrefeb;
    public InventoryEquipSlot m_equipSlotPrefeb;
    public ForgeMenuBar m_forgeMenubarPrefab;
    public UILabel m_titleLabel;
    public UILabel m_materialTitleLabel;
    public UILabel m_materialInfoTipLabel1;
    public UILabel m_materialInfoTipLabel2;

    public UIButton m_exitButton;
    public UIButton m_helpButton;
    public UIButton m_shopminiButton;
    public UILabel m_shopminiButtonLabel;

    public UIButton m_changeButton;
    public UISprite m_changeButtonIconSprite;
    public UILabel m_changeButtonLabel;
    public UILabel m_changeButtonPriceLabel;
    /// <summary>
    /// Base value for renderer identifiers. Renaming sets each list renderer's identifier to this
    /// plus its index, e.g. start 100 gives 100, 101, 102, and so on.
    /// </summary>
    public int m_rendererIdentifierStartNumber;


    /// <summary>
    /// Fields used only in upgrade mode.
    /// </summary>
    [Header("진화")]
    public GameObject m_upgradeContainer;
    public Transform m_upgradeCurrentItemRendererPos;
    public Transform m_upgradeNewItemRendererPos;
    public UILabel m_upgradeCurrentOptionDescLabel;
    public UILabel m_upgradeNextOptionDescLabel;
    /// <summary>
    /// Upgrade material slots are filled by index from m_selectedMaterialItems, so this array needs
    /// at least as many entries as the upgrade material count from the formula table.
    /// </summary>
    public MaterialGameObject[] m_upgradeMaterialgs;
    public UIAnimationEventTrigger m_upgradeSuccessEffect;
    /// <summary>
    /// Indexed in step with m_selectedMaterialItems when the upgrade is sent, so it must not be
    /// longer than the number of selected materials.
    /// </summary>
    public UITextureLoaderFromAssetBundle[] m_successEffectIcons;

    /// <summary>
    /// Fields used only in change (conversion) mode.
    /// </summary>
    [Header("변환")]
    public GameObject m_changeContainer;
    public Transform m_changeItemRendererPos;
    public UILabel m_changeItemNameLabel;
    public UILabel m_changeOptionTitleLabel;
    public UILabel m_changeOptionDescLabel;
    
    public float m_equipRendererScale = 0.9f;
    public float m_upgradeItemRendererScale = 0.75f;
    public float m_changeItemRendererScale = 0.85f;
    
    public MaterialGameObject m_changeMaterial;
    public GameObject m_changeEffectObject;
    public GameObject m_changeEffectPos;

    private ForgeMenuBar m_forgeMenuBar;

    private GameObject m_changeEffect;
    private StackInventoryItem m_selectedItem;
    /// <summary>
    /// One entry per pick, each with count 1. The same table ID can appear several times when one
    /// stack is picked repeatedly.
    /// </summary>
    private readonly List<StackInventoryItem> m_selectedMaterialItems = new List<StackInventoryItem>();
    /// <summary>
    /// Cost computed by SetPrice, in honor or gold depending on mode and type. IsEnoughGoods checks
    /// it before any request is sent.
    /// </summary>
    private int m_price;

    private InventoryRenderer m_itemRenderer;
    private InventoryRenderer m_newItemRenderer;

    /// <summary>
    /// Number of materials needed before the action button enables. In upgrade mode it comes from
    /// the formula table; in change mode it is 1.
    /// </summary>
    private int m_maxMaterialCount = 0;
    
    /// <summary>
    /// Built in OnUpgradeConfirm and shown by OnFinishedEffect once the success animation ends.
    /// </summary>
    private GachaResult m_upgradeGachaResult;

    private bool m_isUpgrade = false;

    /// <summary>
    /// Table ID of the last clicked list item. In change mode it tells InventoryClick which
    /// renderer to click again to release the previous pick.
    /// </summary>
    private StackItemTableID _selectedStackItemID = StackItemTableID.Invalid;

    private void Awake()
    {
        // Fades the dialog in from alpha 0 to 1 over 0.05 seconds when it is created.
        var tween = TweenAlpha.Begin(gameObject, 0.05f, 1f);
        tween.method = UITweener.Method.EaseIn;
        tween.from= 0f;
    }

    /// <summary>
    /// Entry point that configures the dialog. OnChangeConfirm also calls it again with the newly
    /// produced item, so every step here has to be repeatable.
    /// </summary>
    public void SetData(bool isUpgrade, StackInventoryItem stackItem)
    {
        if (isUpgrade)
        {
            // Switching to upgrade mode removes any leftover conversion particle effect.
            if (m_changeEffect != null)
                Destroy(m_changeEffect);
        }

        m_isUpgrade = isUpgrade;
        m_selectedItem = stackItem;
        // For example, a formula value of 5 means five materials must be picked in upgrade mode; a
        // conversion always takes a single material.
        m_maxMaterialCount = isUpgrade ? FormulaTable.Get(FormulaDataTitle.Rune_Upgrade_Material_Item_Count).Value : 1;

        m_upgradeContainer.SetActive(isUpgrade);
        m_changeContainer.SetActive(!isUpgrade);

        var type = stackItem.Info.StackItemType;
        // Normal items get no forge menu bar; every other type creates or refreshes the shared
        // one.
        if (type != StackItemType.Normal)
        {
            CreateForgeMenuBar(type);
        }

        SetLabels(type);
        SetPrice(type);
        // SetLabels and SetPrice read m_isUpgrade and m_selectedItem, so both must be assigned
        // before these calls.
        OnRefresh(stackItem);
    }

    /// <summary>
    /// Resets the selection and rebuilds both the top display and the material list for the given
    /// item. Order matters: slots are emptied before the list is rebuilt, and the button is
    /// re-evaluated last, against the now-empty selection.
    /// </summary>
    private void OnRefresh(StackInventoryItem stackItem)
    {
        m_selectedMaterialItems.Clear();

        m_selectedItem = stackItem;

        ResetMaterialEquipSlot();

        if (m_isUpgrade)
        {
           SetUpgradeData();
        }
        else
        {
            SetChangeData();
        }

        FillInventoryData();
        SetActiveChangeButton();
    }

    private void SetLabels(StackItemType type)
    {
        m_changeOptionTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.StackItemChangeOption);
        m_shopminiButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyRune);
      
        m_materialTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MaterialRune);

        // The second tip label differs only by mode; the first tip label and the title also depend
        // on the item type below.
        m_materialInfoTipLabel2.text = m_isUpgrade
            ? UIStringDatas.GetStringData(UIStringDatas.StringData.BuyTipForRuneUpgrade)
            : UIStringDatas.GetStringData(UIStringDatas.StringData.BuyTipForRuneChange);

        m_changeButtonLabel.text = m_isUpgrade
            ? UIStringDatas.GetStringData(UIStringDatas.StringData.RuneUpgrade)
            : UIStringDatas.GetStringData(UIStringDatas.StringData.RuneCompose);

        switch (type)
        {
            case StackItemType.Rune:
                m_titleLabel.text = m_isUpgrade
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.RuneUpgradeTitle)
                    : UIStringDatas.GetStringData(UIStringDatas.StringData.RuneChangeTitle);

                m_materialInfoTipLabel1.text = m_isUpgrade
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.NeedSameGradeRuneFive)
                    : UIStringDatas.GetStringData(UIStringDatas.StringData.NeedSameGradeRune);
                break;

            case StackItemType.SpecialRune:
                m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SpecialRuneUpgradeTitle);
                m_materialInfoTipLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NeedSameSpecialRuneFiveForUpgrade);
                break;

            // Any type other than Rune and SpecialRune is treated as seal stone. It hides the
            // buy-tip row and the shop button, so no rune shop link is offered.
            default:
                m_materialInfoTipLabel2.transform.parent.gameObject.SetActive(false);
                m_shopminiButton.gameObject.SetActive(false);

                m_titleLabel.text = m_isUpgrade
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.SealStoneUpgradeTitle)
                    : UIStringDatas.GetStringData(UIStringDatas.StringData.SealStoneChangeTitle);

                m_materialInfoTipLabel1.text = m_isUpgrade
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.SealStoneUpgradeTip)
                    : UIStringDatas.GetStringData(UIStringDatas.StringData.NeedSameGradeRune);  
                break;
        }
    }

    /// <summary>
    /// Rune and special rune upgrades cost honor; everything else costs gold. The event-adjusted
    /// cost is used whenever the selected item's own type is not Normal, which covers every item
    /// in the rune branch.
    /// </summary>
    private void SetPrice(StackItemType type)
    {
        switch (type)
        {
            case StackItemType.Rune:
            case StackItemType.SpecialRune:
                if (m_isUpgrade)
                {
                    m_changeButtonIconSprite.spriteName = "HonorIcon";
                    m_price = (m_selectedItem.Info.StackItemType != StackItemType.Normal)
                        ? UIUnitConverter.GetCostWithCheckEvent(ServerEventType.Rune_Upgrade, m_selectedItem.Info.UpgradeHonorPoint)
                        : m_selectedItem.Info.UpgradeHonorPoint;
                }
                else
                {
                    m_changeButtonIconSprite.spriteName = "GoldIcon";
                    m_price = (m_selectedItem.Info.StackItemType != StackItemType.Normal)
                        ? UIUnitConverter.GetCostWithCheckEvent(ServerEventType.Rune_Change, m_selectedItem.Info.ItemChangeGold)
                        : m_selectedItem.Info.ItemChangeGold;
                }
                break;

            default:
                m_changeButtonIconSprite.spriteName = "GoldIcon";
                m_price = m_isUpgrade
                    ? m_selectedItem.Info.UpgradeGold
                    : m_selectedItem.Info.ItemChangeGold;
                break;
        }
        // Formats with group separators, e.g. 12500 becomes "12,500" under a culture that uses
        // commas.
        m_changeButtonPriceLabel.text = m_price.ToString("##,##0");  
    }
    
    /// <summary>
    /// The menu bar is created once and reused on later SetData calls; only its data is refreshed.
    /// </summary>
    private void CreateForgeMenuBar(StackItemType type)
    {
        if(m_forgeMenuBar == null)
        {
            m_forgeMenuBar = (ForgeMenuBar)Instantiate(m_forgeMenubarPrefab);
            m_forgeMenuBar.transform.parent = transform;
            m_forgeMenuBar.transform.localPosition = Vector3.zero;
            m_forgeMenuBar.transform.localScale = Vector3.one;
        }

        ForgeMenuDialogType forgeType;
        switch (type)
        {
            // Special runes always get the compose menu type, whichever mode the dialog is in.
            case StackItemType.SpecialRune:
                m_forgeMenuBar.SetData(ForgeMenuDialogType.RuneCompose, m_selectedItem, this);
                break;
            
            default:
                forgeType = m_isUpgrade ? ForgeMenuDialogType.RuneUpgrade : ForgeMenuDialogType.RuneCompose;
                m_forgeMenuBar.SetData(forgeType, m_selectedItem, this);
                break;
        }
    }

    /// <summary>
    /// Empties the slots for the current mode only; the other mode's slots are left as they are.
    /// </summary>
    private void ResetMaterialEquipSlot()
    {
        if (m_isUpgrade)
        {
            for (int i = 0; i < m_upgradeMaterialgs.Length; i++)
            {
                m_upgradeMaterialgs[i].SetEmptySlot();
            }
        }
        else
        {
            m_changeMaterial.SetEmptySlot();          
        }
    }
    
    /// <summary>
    /// Destroys the current list renderers and rebuilds them from the inventory. It also serves as
    /// the shop mini dialog's callback, so buying runes refreshes the list.
    /// </summary>
    private void FillInventoryData()
    {
        DestroyRenderer();
        var newNotUniqueList = new List<StackInventoryItem>();

        newNotUniqueList.AddRange(StackItemTypeToStackItemType(m_selectedItem.Info.StackItemType, m_selectedItem.Info.Grade));
        setInventoryData(newNotUniqueList.ToArray());
    }

    /// <summary>
    /// Builds the material candidates. It keeps only items of the selected item's grade and
    /// subtracts the one copy that is the item being forged. For example, if the selected item's
    /// stack has 3, it is listed with 2; with a stack of 1 it is left out.
    /// </summary>
    private StackInventoryItem[] StackItemTypeToStackItemType(StackItemType data, GradeType grade)
    {
        var inventory = Assets.Script.Engine.Engine.Instance.InventoryManager;
        StackInventoryItem[] stackItems = null;

        // 봉인 스톤 합성일 경우에만 sealStone type의 rune을 얻음.
        if (!m_isUpgrade && m_selectedItem.Info.StackItemCategory == StackItemCategory.SealStone)
            stackItems = inventory.ExtractStackItems(StackItemCategory.SealStone).ToArray();
        else
            stackItems = inventory.ExtractStackItems(data);

        List<StackInventoryItem> result = new List<StackInventoryItem>();
        for (int i = 0; i < stackItems.Length; i++)
        {
            if (stackItems[i].Info.Grade != grade)
                continue;

            // 현재 버튼을 눌러서 scroll view가 다시 그려질 때 p1로 선택되어 있는 rune을 제외하기 위함
            // table id가 같은게 하나라도 있으면 renderer를 바꿔줌.
            if (m_isUpgrade)
            {
                int tempCount = stackItems[i].Count;

                // S급 룬이거나 봉인석 일 경우에는 GetRuneInventoryItems로 얻어온 번들아이템이 stack item table id가 같을 경우 1을 빼고 넣어줌.
                if (data == StackItemType.SpecialRune || grade == GradeType.S || 
                    m_selectedItem.Info.StackItemCategory == StackItemCategory.SealStone)
                {
                    if (m_selectedItem.StackItemTableID != stackItems[i].StackItemTableID)
                        continue;

                    tempCount--;

                    if (tempCount == 0)
                        continue;

                    StackInventoryItem replaceItem = new StackInventoryItem(stackItems[i].StackItemTableID, tempCount);

                    result.Add(replaceItem);
                }
                else // 그 외의 아이템은 table id가 같을 경우 count에 1을 뺀 값을 넣어줌.
                {
                    // Other upgrades accept any same-grade item; only the selected item's own
                    // stack loses one.
                    if (m_selectedItem.StackItemTableID == stackItems[i].StackItemTableID)
                        tempCount--;

                    if (tempCount == 0)
                        continue;

                    StackInventoryItem replaceItem = new StackInventoryItem(stackItems[i].StackItemTableID, tempCount);

                    result.Add(replaceItem);
                }
            }
            else
            {
                if(m_selectedItem.StackItemTableID == stackItems[i].StackItemTableID)
                {
                    int tempCount = stackItems[i].Count - 1;
                    if (tempCount == 0)
                        continue;

                    StackInventoryItem replaceItem = new StackInventoryItem(stackItems[i].StackItemTableID, tempCount);

                    result.Add(replaceItem);
                }
                else
                {
                    // In change mode, items that differ from the selected one are passed through
                    // unchanged rather than copied.
                    result.Add(stackItems[i]);
                }
                    
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Creates one renderer per candidate. On an empty array it returns before OnSortRenderer, so
    /// no sort runs.
    /// </summary>
    public override void setInventoryData(StackInventoryItem[] _arguments)
    {
        if (_arguments.Length == 0)
            return;

        for (int i = 0; i < _arguments.Length; i++)
        {
            MaterialItemRenderer renderer = RendererInstantiate(i);


            // Upgrade renderers count down their remaining stock as picks are made. Change
            // renderers stay visible when their count reaches zero and take RemoveStackItem as an
            // extra callback.
            if (m_isUpgrade)
            {
                renderer.setData(_arguments[i], InventoryClick, true, false);
                renderer.RemoveMaterialEvent = RemoveStackItem;
                renderer.isHasStartCount = true;
            }
            else
            {
                renderer.setData(_arguments[i], InventoryClick, true, false, RemoveStackItem);
                renderer.isDisableWhenCountZero = false;
            }
        }

        OnSortRenderer();
    }

    protected override void Renaming(int startIndex)
    {
        for (int i = startIndex; i < materialRendererList.Count; i++)
        {
            materialRendererList[i].name = GetRendererName(i);
            if (materialRendererList[i].m_identifier != null)
            {
                materialRendererList[i].m_identifier.m_identifier = m_rendererIdentifierStartNumber + i;
            }
        }
    }

    /// <summary>
    /// Handles a tap on a list item. In upgrade mode, taps beyond the maximum are ignored. In
    /// change mode, a new tap swaps out the previous pick by clicking its renderer again before the
    /// new one is added.
    /// </summary>
    protected void InventoryClick(StackItemTableID _value)
    {
        if (m_selectedMaterialItems.Count >= m_maxMaterialCount)
        {
            if (m_isUpgrade)
                return;
            
            // 변환일때는 이전에 클릭했던 renderer를 원상복귀 시키고, 새 renderer를 클릭해줌.
            for (int i = 0; i < materialRendererList.Count; i++)
            {
                if (materialRendererList[i].m_stackTableID == _selectedStackItemID)
                {
                    materialRendererList[i].OnClickEvent();
                    break;
                }
            }
        }

        // This is recorded before the zero-count check below, so it changes even when the tap is
        // then rejected.
        _selectedStackItemID = _value;

        MaterialItemRenderer renderer = null;

        for (int i = 0; i < materialRendererList.Count; i++)
        {
            if (materialRendererList[i].m_stackTableID == _value)
            {
                renderer = materialRendererList[i];
                // A renderer with no count left cannot supply another copy, so the tap adds
                // nothing.
                if (renderer.GetStackItemCount == 0)
                    return;

                break;
            }
        }


        if (renderer != null && m_isUpgrade)
        {
            renderer.SetSelected(true, true);
        }


        AddMaterialEquipSlot(_value);
    }

    /// <summary>
    /// Takes one unit off the list renderer and records a single-count pick. It then refreshes the
    /// button and redraws every slot from the selection list.
    /// </summary>
    private void AddMaterialEquipSlot(StackItemTableID value)
    {
        MaterialItemRenderer renderer = FindInventoryMaterialItemRenderer(value);

        if (renderer != null)
        {
            if (m_isUpgrade)
                renderer.DecreaseCount();
            else
                renderer.DecreaseBaseCount();
        }

        StackInventoryItem item = new StackInventoryItem(value, 1);

        m_selectedMaterialItems.Add(item);
        SetActiveChangeButton();
        SetSelectedMaterialSlot();
     
    }

    /// <summary>
    /// Resolves the table ID through the inventory manager, and only the resolved item's table ID
    /// is used to match picks.
    /// </summary>
    private void RemoveStackItem(StackItemTableID stackItemTableId)
    {
        var registeredItem = Assets.Script.Engine.Engine.Instance.InventoryManager.GetStackInventoryItem(stackItemTableId);
        RemoveStackItem(registeredItem);
    }

    /// <summary>
    /// Removes the most recent pick with a matching table ID and gives one unit back to its list
    /// renderer. If nothing matches, it returns and changes nothing.
    /// </summary>
    private void RemoveStackItem(StackInventoryItem value)
    {
        //선택한 아이템을 리스트에서 제거
        int lastIndex = m_selectedMaterialItems.Count - 1;
        int removedIndex = -1;

        // The scan runs from the end, so with duplicate picks the latest one goes first.
        for (int i = lastIndex; i >= 0; --i)
        {
            if (m_selectedMaterialItems[i].StackItemTableID == value.StackItemTableID)
            {
                removedIndex = i;
                break;
            }
        }
        
        if (removedIndex == -1)
            return;

        m_selectedMaterialItems.RemoveAt(removedIndex);

        //제거한 아이템의 갯수
        MaterialItemRenderer renderer = FindInventoryMaterialItemRenderer(value.StackItemTableID);
        if (renderer != null)
        {
            if (m_isUpgrade)
                renderer.IncreaseCount();
            else
                renderer.IncreaseBaseCount();
        }

        SetActiveChangeButton();
        SetSelectedMaterialSlot();
    }


    /// <summary>
    /// Redraws all slots from scratch: it empties them and then fills slot i with pick i. Change
    /// mode shows only the first pick.
    /// </summary>
    private void SetSelectedMaterialSlot()
    {
        ResetMaterialEquipSlot();

        if (m_isUpgrade)
        {
            // 진화의 경우 
            for(int i = 0; i < m_selectedMaterialItems.Count; i++)
            {
            var item = m_selectedMaterialItems[i];
                SetSelectedMaterialSlot(m_upgradeMaterialgs[i], item);
            }
        }
        else
        {
            if (m_selectedMaterialItems.Count > 0)
            {
                var item = m_selectedMaterialItems[0];
                SetSelectedMaterialSlot(m_changeMaterial, item);
            }
        }
    }
    

    /// <summary>
    /// Creates the slot's renderer the first time the slot is filled.
    /// </summary>
    private void SetSelectedMaterialSlot(MaterialGameObject slot, StackInventoryItem item)
    {
        if (!slot.IsInstantiateRenderer)
        {
            slot.InstantiateRenderer(InstantiateMaterialEquipRenderer(), m_equipRendererScale);
        }

        slot.SetSlotData(item, RemoveStackItem);
    }

    private InventoryEquipSlot InstantiateMaterialEquipRenderer()
    {
        InventoryEquipSlot slot = (InventoryEquipSlot)Instantiate(m_equipSlotPrefeb);
        return slot;
    }
    
    private void SetActiveChangeButton()
    {
        // Enables only on an exact match, e.g. 4 of 5 picks leaves it disabled.
        m_changeButton.isEnabled = (m_selectedMaterialItems.Count == m_maxMaterialCount);
    }

    /// <summary>
    /// Shows the current item beside what it upgrades into, resolved through
    /// UpgradeStackItemTableID, along with each one's unique option text, or "-" when it has none.
    /// The two renderers are kept and re-parented on later calls.
    /// </summary>
    private void SetUpgradeData()
    {
        StackInventoryItem stackItem = new StackInventoryItem(m_selectedItem.StackItemTableID, 1);

        if (m_itemRenderer == null)
        {
            m_itemRenderer = (InventoryRenderer)Instantiate(m_itemRendererPrefeb);
        }

        m_itemRenderer.transform.parent = m_upgradeCurrentItemRendererPos;
        m_itemRenderer.transform.localScale = new Vector3(m_upgradeItemRendererScale, m_upgradeItemRendererScale, 1f);
        m_itemRenderer.transform.localPosition = Vector3.one;

        StackInventoryItem stackNewItem = new StackInventoryItem(
            new StackItemTableID(stackItem.Info.UpgradeStackItemTableID), 1);

        if (m_newItemRenderer == null)
        {
            m_newItemRenderer = (InventoryRenderer)Instantiate(m_itemRendererPrefeb);
        }

        m_newItemRenderer.transform.parent = m_upgradeNewItemRendererPos;
        m_newItemRenderer.transform.localScale = new Vector3(m_upgradeItemRendererScale, m_upgradeItemRendererScale, 1f);
        m_newItemRenderer.transform.localPosition = Vector3.one;

        if (stackItem.Info.UniqueOptionID != OptionTableID.Invalid)
        {
            var option = (OptionTableInfo)stackItem.Info.UniqueOption;
            m_upgradeCurrentOptionDescLabel.text = Util.TrimAll(option.GetDescAppendValue(true));
        }
        else
        {
            m_upgradeCurrentOptionDescLabel.text = "-";
        }

        if (stackNewItem.Info.UniqueOptionID != OptionTableID.Invalid)
        {
            var option = (OptionTableInfo)stackNewItem.Info.UniqueOption;
            m_upgradeNextOptionDescLabel.text = Util.TrimAll(option.GetDescAppendValue(true));
        }
        else
        {
            m_upgradeNextOptionDescLabel.text = "-";
        }

        m_itemRenderer.setData(stackItem, null, false);
        m_newItemRenderer.setData(stackNewItem, null, false);
    }

    /// <summary>
    /// Fills the success animation's icons from the picks, icon i from pick i. The reward dialog
    /// follows once the animation's finish event fires.
    /// </summary>
    private void SetUpgradeSuccessEffectIcon()
    {
        for (int i = 0; i < m_successEffectIcons.Length; ++i)
        {
            m_successEffectIcons[i].SetTextureName(m_selectedMaterialItems[i].Info.IconID);
        }
        m_upgradeSuccessEffect.onFinishedEvent += OnFinishedEffect;
    }

    /// <summary>
    /// Runs when the upgrade animation ends. It shows the stored reward and then fades the dialog
    /// out, which destroys it.
    /// </summary>
    private void OnFinishedEffect(GameObject obj)
    {
        Assets.Script.Engine.Engine.Instance.UIContainer.CreateItemRewardCompleteDialog(GetItemCause.RuneUpgrade, m_upgradeGachaResult, null);
        FadeOutEffect();
    }

    /// <summary>
    /// Keeps duplicates and order, e.g. five picks of one rune give five equal IDs.
    /// </summary>
    private StackItemTableID[] StackItemToStackItemTableID(StackInventoryItem[] data)
    {
        List<StackItemTableID> items = new List<StackItemTableID>();

        for (int i = 0; i < data.Length; i++)
        {
            items.Add(data[i].StackItemTableID);
        }
        return items.ToArray();
    }

    /// <summary>
    /// Shows the item to be converted with its name and its unique option description, or "-" when
    /// it has none.
    /// </summary>
    private void SetChangeData()
    {
        StackInventoryItem stackItem = new StackInventoryItem(m_selectedItem.StackItemTableID, 1);

        if (m_itemRenderer == null)
        {
            m_itemRenderer = (InventoryRenderer)Instantiate(m_itemRendererPrefeb);
        }

        m_itemRenderer.transform.parent = m_changeItemRendererPos;
        m_itemRenderer.transform.localScale = new Vector3(m_changeItemRendererScale, m_changeItemRendererScale, 1f);
        m_itemRenderer.transform.localPosition = Vector3.one;


        if (stackItem.Info.UniqueOptionID != OptionTableID.Invalid)
        {
            var option = (OptionTableInfo)stackItem.Info.UniqueOption;
            m_changeOptionDescLabel.text = Util.TrimAll(option.GetDesc());
        }
        else
        {
            m_changeOptionDescLabel.text = "-";
        }

        m_itemRenderer.setData(stackItem, null, false);

        m_changeItemNameLabel.text = stackItem.Info.Name;
    }

    /// <summary>
    /// Routes UI taps by comparing the target with the known button objects.
    /// </summary>
    public void OnButtonClick(GameObject _target)
    {
        if (_target == m_changeButton.gameObject)
        {
            // Sends nothing without picks or without enough currency; IsEnoughGoods shows its own
            // notice dialog when the cost is not covered.
            if (m_selectedMaterialItems.Count == 0)
                return;

            if (!IsEnoughGoods())
                return;

            // Disabled until a response arrives to stop duplicate requests. Only the change path
            // turns it back on; after an upgrade the dialog fades out instead.
            m_changeButton.isEnabled = false;

            if (m_isUpgrade)
                OnRequestUpgradePacket();
            else
                OnRequestChangePacket();
        }
        else if (_target == m_exitButton.gameObject)
        {
            FadeOutEffect();
        }
        else if (_target == m_shopminiButton.gameObject)
        {
            OnCreateShopMiniDialog();
        }
        else if (_target == m_helpButton.gameObject)
        {
            OnCreateHelpDialog();
        }
    }

    private void OnCreateShopMiniDialog()
    {
        Assets.Script.Engine.Engine.Instance.UIContainer.CreateShopMiniDialog(
            LinkShopInfo.ShopLinkType.Rune, 
            UIStringDatas.GetStringData(UIStringDatas.StringData.BuyRune),
            FillInventoryData);
    }

    /// <summary>
    /// The help page depends on category (seal stone or equip) and on the stack type.
    /// </summary>
    private void OnCreateHelpDialog()
    {
        HelpType helpType = m_selectedItem.Info.StackItemCategory == StackItemCategory.SealStone 
            ? HelpType.Help_SealedBook : HelpType.Help_Equip;

        SubHelpType subHelpType;
        switch (m_selectedItem.Info.StackItemType)
        {
            case StackItemType.Rune:
                subHelpType = SubHelpType.Help_Equip_5;
                break;

            case StackItemType.SpecialRune:
                subHelpType = SubHelpType.Help_Equip_6;
                break;

            default:
                subHelpType = SubHelpType.Help_SealedBook_2;
                break;
        }


        Assets.Script.Engine.Engine.Instance.UIContainer.CreateHelpDialog(helpType, subHelpType, null, true);
    }
    
    /// <summary>
    /// The icons are set before sending because the confirm handler only activates the effect
    /// object.
    /// </summary>
    private void OnRequestUpgradePacket()
    {
        SetUpgradeSuccessEffectIcon();

        var stackItemRequestPacket = new RuneUpgradeRequestPacket();

        stackItemRequestPacket.MaterialStackItemTableIDs = StackItemToStackItemTableID(m_selectedMaterialItems.ToArray());
        stackItemRequestPacket.StackItemTableID = m_selectedItem.StackItemTableID;

        var packetBoomerang = new PacketBoomerangForGameServer<RuneUpgradeRequestPacket, RuneUpgradeConfirmPacket>(stackItemRequestPacket);
        StartCoroutine(packetBoomerang.Go(this, OnUpgradeConfirm, false, null, true));

    }

    /// <summary>
    /// On success it mirrors the server result in the local inventory. Each listed material ID is
    /// decremented once per occurrence, the forged item loses one, and the new item gets the count
    /// reported by the server. Nothing happens locally on failure.
    /// </summary>
    private void OnUpgradeConfirm(RuneUpgradeConfirmPacket packet)
    {
        if (packet.IsSuccess)
        {
            var inventory = Assets.Script.Engine.Engine.Instance.InventoryManager;

            for (int i = 0; i < packet.MaterialStackItemTableIDs.Length; i++)
            {
                //재료가 된 아이템 감소
                StackInventoryItem registerItem = inventory.GetStackInventoryItem(packet.MaterialStackItemTableIDs[i]);
                // The pre-decrement changes the fetched item's Count in place. With a repeated ID,
                // each pass therefore sees the already lowered count, e.g. 5 drops to 4, then 3.
                int count = --registerItem.Count;
                inventory.RefreshStackItem(packet.MaterialStackItemTableIDs[i], count, false);
            }

            //선택된 아이템 카운트 감소
            inventory.RefreshStackItem(m_selectedItem.StackItemTableID, m_selectedItem.Count - 1, false);

            //강화된 새 아이템 추가

            inventory.RefreshStackItem(packet.NewUpgradeStackItemTableID, packet.NewUpgradeStackItemCount, false);

            m_upgradeGachaResult = new GachaResult();
            m_upgradeGachaResult.GachaType = GachaType.Stack_Item;
            m_upgradeGachaResult.Value = packet.NewUpgradeStackItemTableID.RawValue;
            m_upgradeGachaResult.StackCount = 1;

            // Honor and gold are only overwritten when the server reports a positive value.
            if (packet.HonorPoint > 0)
                Assets.Script.Engine.Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;
            if (packet.Gold.RawValue > 0)
                Assets.Script.Engine.Engine.Instance.InventoryManager.CurrentGold = packet.Gold;

            ResetMaterialEquipSlot();

            AudioController.Play("UI_Effect_evolution", Options.SfxVolume, 0f, 0f);

            //강화 대화상자
            m_upgradeSuccessEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A conversion sends the source item and the single picked material as its target.
    /// </summary>
    private void OnRequestChangePacket()
    {
        RuneChangeRequestPacket stackItemRequestPacket = new RuneChangeRequestPacket();
        stackItemRequestPacket.StackItemTableID = m_selectedItem.StackItemTableID;
        stackItemRequestPacket.TargetStackItemTableID = m_selectedMaterialItems[0].StackItemTableID;

        PacketBoomerangForGameServer<RuneChangeRequestPacket, RuneChangeConfirmPacket> packetBoomerang = 
            new PacketBoomerangForGameServer<RuneChangeRequestPacket, RuneChangeConfirmPacket>(stackItemRequestPacket);
        StartCoroutine(packetBoomerang.Go(this, OnChangeConfirm, true, null, false));
    }

    /// <summary>
    /// On success it updates the local counts, plays the conversion effect and reloads the dialog
    /// on the produced item, so the user can convert again from the result.
    /// </summary>
    private void OnChangeConfirm(RuneChangeConfirmPacket packet)
    {
        if (packet.IsSuccess)
        {
            var inventory = Assets.Script.Engine.Engine.Instance.InventoryManager;

            //재료가 된 아이템 감소
            StackInventoryItem registerItem = inventory.GetStackInventoryItem(packet.TargetStackItemTableID);
            int count = registerItem.Count - 1;
            inventory.RefreshStackItem(packet.TargetStackItemTableID, count, false);
            
            //선택된 아이템 카운트 감소
            registerItem = inventory.GetStackInventoryItem(packet.StackItemTableID);
            count = registerItem.Count - 1;
            inventory.RefreshStackItem(packet.StackItemTableID, count, false);

            //변환된 새 아이템 추가
            inventory.RefreshStackItem(packet.ChangeStackItemTableID, packet.ChangeStackItemCount, false);            

            inventory.CurrentGold = packet.Gold;

            GachaResult changeGachaResult;
            changeGachaResult = new GachaResult();
            changeGachaResult.GachaType = GachaType.Stack_Item;
            changeGachaResult.Value = packet.ChangeStackItemTableID.RawValue;
            changeGachaResult.StackCount = 1;

            // 효과
            var item = inventory.GetStackInventoryItem(packet.ChangeStackItemTableID);
            InstantiateEffect();
            
            // 리셋
            OnRefresh(item);
            SetData(false, item);
        }
        
        // Runs on failure as well. After a successful reload the selection is empty, so the button
        // is disabled; after a failure the pick remains, so it re-enables.
        m_changeButton.isEnabled = (m_selectedMaterialItems.Count >= m_maxMaterialCount);
    }
    
    /// <summary>
    /// The sound always plays; the particle effect only appears when a prefab is assigned. Any
    /// previous effect is destroyed right away before the new one is added, and the new one is
    /// drawn above the position's existing widgets.
    /// </summary>
    private void InstantiateEffect()
    {
        AudioController.Play("UI_Effect_conversion", Options.SfxVolume, 0f, 0f);

        if (m_changeEffectObject == null)
            return;
        
        if(m_changeEffect != null)
            DestroyImmediate(m_changeEffect);
        
        m_changeEffect = NGUITools.AddChild(m_changeEffectPos, m_changeEffectObject);
        var particle =  m_changeEffect.GetComponent<UIParticleSystem>();

        particle.depth = NGUITools.CalculateNextDepth(m_changeEffectPos);

    }

    /// <summary>
    /// Upgrades of anything other than seal stones are paid in honor; every other case is checked
    /// against gold. For example, a price of 300 with 250 honor shows the not-enough-honor notice
    /// and returns false.
    /// </summary>
    private bool IsEnoughGoods()
    {
        if (m_isUpgrade && m_selectedItem.Info.StackItemCategory != StackItemCategory.SealStone)
        {
            int honor = Assets.Script.Engine.Engine.Instance.InventoryManager.CurrentHonor;

            if (m_price > honor)
            {
                Assets.Script.Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughHonorPoint), null, -1f, string.Empty, true,
                    false, false);

                return false;
            }

            return true;
        }

        long gold = Assets.Script.Engine.Engine.Instance.InventoryManager.CurrentGold.RawValue;

        if (m_price > gold)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, PurchaseType.Gold, m_price, null, null);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Fades out over 0.05 seconds, and the tween then calls Dispose by name, which destroys the
    /// whole dialog.
    /// </summary>
    private void FadeOutEffect()
    {
        TweenAlpha tween = TweenAlpha.Begin(this.gameObject, 0.05f, 0f);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "Dispose";
        tween.method = UITweener.Method.EaseOut; 
    }

    private void Dispose()
    {
        Destroy(gameObject);
    }

    public void OnForgeMenuClick()
    {
    
    }
}
