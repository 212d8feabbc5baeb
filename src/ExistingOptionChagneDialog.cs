/*
 * Runs the equipment option reroll dialog. SetData fills four option toggles and cost labels from
 * the selected item. The player pays either with gems or with a material placed from a scroll view
 * into one of two slots. Toggle changes recompute the select-change price through CostCalculator,
 * and material clicks move a stack item into the select or group slot while adjusting the scroll
 * view counts. OnButtonClick builds an option change request; on a successful reply SetRefreshData
 * writes the new options, stack count and gems back and calls SetData again in refresh mode.
 * m_isGroupOptionChange must be set before each send, because the reply and refresh paths read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class ExistingOptionChagneDialog : DialogComponent,ForgeLinker
{
    public UILabel m_titleLabel;
    public UILabel m_costData;
    public UILabel m_itemRefreshCost;
    public UILabel m_confirmButtonLabel;
    public UILabel m_OptionChangeInfo;
    public UILabel m_needMaterialTitleLabel; 
    public UILabel m_itemTitleLabel;
    public UILabel m_enableChangeConfirmBtnLabel;
    public UILabel m_disableChangeConfirmBtnLabel;

    public UILabel[] m_toggleTitleLabels; //토글 타이틀
    public UILabel[] m_toggleDataLabels; //토글 데이터
    public GameObject[] m_newLabelObject; //NEW

    public ForgeMenuBar m_forgeMenuBarPrefab;

    public NeedMaterialSlot m_materialSlotPrefab;

    public GameObject m_uiPanel;

    public UIToggle m_toggle0;
    public UIToggle m_toggle1;
    public UIToggle m_toggle2;
    public UIToggle m_toggle3;

    public GameObject m_toggleEffect; //new 라벨이펙트
    public UIButton m_selectChangeUseGemConfirmButton; //젬으로 한칸씩옵션변경 확정
    public UIButton m_selectChangeConfirmButton; //티켓으로 한칸씩옵션변경 확정
    public UIButton m_selectChangeConfirmButtonSet; //세트로 한칸씩옵션변경 확정
    public UIButton m_disableSelectChangeConfirmButton; //한칸씩옵션변경 비활성화 확정
    public UIButton m_groupChangeUseGemConfirmButton; //젬으로 전체옵션변경
    public UIButton m_groupChangeConfirmButton; //티켓으로 전체옵션변경
    public UIButton m_cancelButton; //창 닫기
    public UIButton m_questionButton; //힌트 버튼
    public GameObject m_nextOptionPopup; //다음 추가옵션 활성화 팝업창

    public InventoryRenderer m_equipItemPrefeb;
    public GameObject m_groupMaterialContainer;
    public GameObject m_selectMaterialContainer;
    public MaterialScrollView m_materialScrollView;

    public GameObject m_changeEffect; //전체 옵션변경 이펙트
    public GameObject m_changeEffectPos;    

    
    InventoryRenderer m_targetItemRenderer; //프리팹으로 생성하는 아이템

    ServerLibrary.Packets.InventoryItem m_selectedItem; //장착창에서 가져온 선택한 아이템
    int m_oneCellPrice; //옵션 1칸당 비용
    int m_selectedChangePrice; //옵션 1칸변경(체크된 토글) 비용
    int m_groupChangePrice; //옵션 전체변경(호로) 비용

    ForgeMenuBar m_forgeMenuBar; //포지메뉴바
    NeedMaterialSlot m_groupChangeMaterialSlot; //호로옵션변경 재료
    NeedMaterialSlot m_selectChangeMaterialSlot; //티켓옵션변경 재료
    StackItemTableID m_groupMaterialItemID; //호로옵션변경 재료 슬롯에만 넣어줄 아이템 id, 스택인벤토리에 아이템 넘어올때 전체옵션 아이템만 id전달
    StackItemTableID m_selectMaterialItemID; //티켓옵션변경 재료 슬롯에만 넣어줄 아이템 id, 스택인벤토리에 아이템 넘어올때 단일티켓만 id 전달
    StackItemType[] m_materialStackItemTypes;
    /// <summary>
    /// Type of the material most recently placed in a slot; the group button opens the prefix
    /// choice dialog when it is PrefixChoiceMaterial, and SendOptionChangeRequestPacket only sets
    /// MagicOptionType in that case.
    /// </summary>
    StackItemType m_selectedMaterialType;

    bool m_isGroupOptionChange; //전체옵션변경 시도 연출용. 패킷 서버에서 받기전 임시 변수로 사용
    NormalDialog m_noticeDialog; //젬으로 옵션변경하기 컨펌알림창용

    /// <summary>
    /// Extra gem cost per option left unchecked in a select change, loaded in Start from the
    /// formula table and added by CostCalculator.
    /// </summary>
    int UnSelectedSlotCountCost;
    /// <summary>
    /// Downward offset for option labels marked NEW after a refresh; unchanged labels are put back
    /// at y = 0.
    /// </summary>
    float m_newOptionLabelPosY = 7f;
    
    ItemOptionChangeConfirmPacket m_savePacket; //전체옵션변경 한정 연출로 인해 필요한 패킷 임시 저장소

    /// <summary>
    /// Filled with the four toggle fields in SetData, so its order matches the option indices sent
    /// by GetToggleState; empty until SetData runs.
    /// </summary>
    List<UIToggle> m_toggles = new List<UIToggle>(); 

    protected override void Start()
    {
        base.Start();
        UnSelectedSlotCountCost = FormulaTable.Get(FormulaDataTitle.Option_Change_Select_Add_Gem).Value;
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChange);
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChangeButtonStr);
        m_OptionChangeInfo.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChangeInformation);
        m_needMaterialTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OwnedOptionChangeMaterial);
    }

    private void CreateStackItemInfoSlots()
    {
        // The renderer is created once and reused across SetData refreshes.
        if (m_targetItemRenderer != null)
            return;

        m_targetItemRenderer = (InventoryRenderer)GameObject.Instantiate(m_equipItemPrefeb);
        m_targetItemRenderer.transform.parent = m_uiPanel.transform;
        m_targetItemRenderer.transform.localScale = new Vector3(0.88f, 0.88f, 0f); //부모(UIPanel,UIWindow)가 스케일 움직임을 0.88 해둔 것을 적용, 추후 영역에 따라 수정할 수 있도록
        m_targetItemRenderer.transform.localPosition = Vector3.zero;
    }

    public void SetData(ServerLibrary.Packets.InventoryItem item,bool isRefresh = false)
    {
        // Material types listed in the scroll view, in this order; SetMaterialData builds at most
        // one entry per type.
        m_materialStackItemTypes = new StackItemType[3] { StackItemType.OptionSelectMaterial, StackItemType.OptionGroupMaterial, StackItemType.PrefixChoiceMaterial};

        CreateStackItemInfoSlots();
        m_selectedItem = item;

        CreateMenuBar();

        // Both staged material IDs are cleared on every SetData, including refreshes after a
        // reroll, so a material must be placed again before each ticket or set change.
        m_groupMaterialItemID = StackItemTableID.Invalid;
        m_selectMaterialItemID = StackItemTableID.Invalid;
        
        // Rebuilt on every call so repeated SetData calls don't accumulate duplicate toggles.
        m_toggles.Clear();
        m_toggles.Add(m_toggle0);
        m_toggles.Add(m_toggle1);
        m_toggles.Add(m_toggle2);
        m_toggles.Add(m_toggle3);

        m_itemTitleLabel.text = item.NameForRenderer; //장비 타이틀
        ItemGradeInfo gradeInfo = ItemGradeTable.GetGradeInfo(item.GetGradeKey());
        m_oneCellPrice = gradeInfo.Need_SelectOptionChangeGem; //옵션1칸변경(슬롯 선택) 비용
        m_selectedChangePrice = m_oneCellPrice;
        m_groupChangePrice = gradeInfo.Need_GroupOptionChangeGem; //옵션전체변경(호로) 비용
        // Shows the one-slot base price and the full-change price, each passed through the event
        // cost adjustment; OnToggleClick then overwrites the first with the price for the actual
        // checked count.
        m_costData.text = UIUnitConverter.GetCostWithCheckEvent(ServerLibrary.Packets.ServerEventType.Select_Option_Change, m_oneCellPrice).ToString("##,###"); //선택슬롯 1칸 변경 기본 비용
        m_itemRefreshCost.text = UIUnitConverter.GetCostWithCheckEvent(ServerLibrary.Packets.ServerEventType.Group_Option_Change, m_groupChangePrice).ToString("##,###"); //전체 슬롯 변경 기본 비용


        //선택장비 정보 (Info창과 동일하게 사용)
        m_targetItemRenderer.setData(item);
        //시작시 보유 주머니별 개수, 옵션변경 버튼 비활성화
        SetButtonState(StackItemType.OptionSelectMaterial, false);

        //옵션 갯수만큼 체크마크,레이블 세팅
        for (int i = 0; i < m_toggles.Count; i++)
        {
            bool state;
            // A toggle is visible only when the item has an option at that index; e.g. with two
            // options, toggles 0 and 1 show and 2 and 3 hide.
            if (item.DynamicOptionValues.Length > i)
                state = true;
            else
                state = false;

            m_toggles[i].gameObject.SetActive(state);
            // On a refresh after a select change the checked states are kept, so the same options
            // are marked NEW below and can be rerolled again; on first open or after a group
            // change every visible toggle is checked.
            if(!isRefresh || m_isGroupOptionChange)
                m_toggles[i].value = state;
            m_newLabelObject[i].SetActive(false);

            m_toggleTitleLabels[i].gameObject.SetActive(state);
            m_toggleDataLabels[i].gameObject.SetActive(state);

            m_toggleDataLabels[i].color = m_toggleTitleLabels[i].color = NGUIMath.HexToColor(0xFFFFFFFF);
        }
        //아이템의 옵션값 텍스트에 표현
        for (int j = 0; j < item.DynamicOptionValues.Length; j++)
        {
            m_toggleTitleLabels[j].text = item.DynamicOptionValues[j].GetDesc(false, 0xFFFFFFFF);
            m_toggleDataLabels[j].text = item.DynamicOptionValues[j].GetValue(false);

            // Marks an option as changed: after a select change only the checked ones, after a
            // group change every one. E.g. a refresh with toggles 1 and 3 checked moves labels 1
            // and 3 to y = -7, shows their NEW objects and spawns the toggle effect; the other
            // labels go back to y = 0.
            if (isRefresh && (m_toggles[j].value || m_isGroupOptionChange))
            {
                m_toggleTitleLabels[j].transform.localPosition = new Vector3(m_toggleTitleLabels[j].transform.localPosition.x, -m_newOptionLabelPosY, 0);
                m_toggleDataLabels[j].transform.localPosition = new Vector3(m_toggleDataLabels[j].transform.localPosition.x, -m_newOptionLabelPosY, 0);
                m_newLabelObject[j].SetActive(true);
                SetToggleEffect(j);
                continue;
            }

            m_toggleTitleLabels[j].transform.localPosition = new Vector3(m_toggleTitleLabels[j].transform.localPosition.x, 0, 0);
            m_toggleDataLabels[j].transform.localPosition = new Vector3(m_toggleDataLabels[j].transform.localPosition.x, 0, 0);
        }

        //호로,티켓 자원 슬롯 세팅, 클릭 함수 전달
        OnToggleClick(); //초기 활성화된 옵션 개수에 따른 금액 계산
        // These handlers are removed and added again on every SetData call, and refresh calls it
        // after every reroll, so each click reaches the handler once.
        m_materialScrollView.OnInventoryStackItemClick -= OnMaterialItemClick;
        m_materialScrollView.OnInventoryStackMinusItemClick -= OnMinusMaterialItemClick;
        m_materialScrollView.OnInventoryStackItemClick += OnMaterialItemClick;
        m_materialScrollView.OnInventoryStackMinusItemClick += OnMinusMaterialItemClick;

        // The scroll view is filled first, then NeedMaterialSlotSetting resets both slots to their
        // default table item.
        SetMaterialData();
        NeedMaterialSlotSetting();
    }

    private void CreateMenuBar()
    {
        if (m_forgeMenuBar == null)
        {
            // The menu bar is created once; its data is set again on every call, with this dialog
            // passed as the linker.
            m_forgeMenuBar = Instantiate(m_forgeMenuBarPrefab) as ForgeMenuBar;
            m_forgeMenuBar.transform.parent = transform;
            m_forgeMenuBar.transform.localPosition = Vector3.zero;
            m_forgeMenuBar.transform.localScale = Vector3.one;
        }

        m_forgeMenuBar.SetData(ForgeMenuDialogType.ExistingOptionChange, m_selectedItem, this);
    }

    private void NeedMaterialSlotSetting() //재료(NeedMaterial)칸 생성, 호로옵션변경, 티켓옵션변경 2종류
    {
        if (m_groupChangeMaterialSlot == null)
        {
            m_groupChangeMaterialSlot = GameObject.Instantiate(m_materialSlotPrefab) as NeedMaterialSlot;
            m_groupChangeMaterialSlot.transform.parent = m_groupMaterialContainer.transform;
            m_groupChangeMaterialSlot.transform.localPosition = Vector3.zero;
            m_groupChangeMaterialSlot.transform.localScale = Vector3.one;           
        }
        // Slots are created lazily under their containers and then reset to the default stack item
        // of their type with the true flag; OnMaterialItemClick later sets an owned item with
        // false.
        StackItemInfo groupItem = StackItemTable.GetStackItemInfo(StackItemType.OptionGroupMaterial);//기본값 셋팅
        m_groupChangeMaterialSlot.SetData(groupItem.ID, true, GroupMaterialSlotClick);

        if (m_selectChangeMaterialSlot == null)
        {
            m_selectChangeMaterialSlot = GameObject.Instantiate(m_materialSlotPrefab) as NeedMaterialSlot;
            m_selectChangeMaterialSlot.transform.parent = m_selectMaterialContainer.transform;
            m_selectChangeMaterialSlot.transform.localPosition = Vector3.zero;
            m_selectChangeMaterialSlot.transform.localScale = Vector3.one;            
        }
        StackItemInfo selectItem = StackItemTable.GetStackItemInfo(StackItemType.OptionSelectMaterial);//기본값 셋팅
        m_selectChangeMaterialSlot.SetData(selectItem.ID, true, SelectMaterialSlotClick);
    }

    private void SetMaterialData()
    {
        List<StackInventoryItem> itemList = new List<StackInventoryItem>();
        for(int i = 0; i < m_materialStackItemTypes.Length; i++)
        {
            // Types without an inventory entry still appear through the zero-count item from
            // GetMaterialData; only types missing from the stack item table are skipped.
            StackInventoryItem stackItem = GetMaterialData(m_materialStackItemTypes[i]);
            if (stackItem == null)
                continue;

            itemList.Add(stackItem);
        }
        
        m_materialScrollView.setInventoryData(itemList.ToArray());
    }

    private StackInventoryItem GetMaterialData(StackItemType stackItemType)
    {
        StackInventoryItem stackItem = Assets.Script.Engine.Engine.Instance.InventoryManager.GetStackInventoryItem(stackItemType);
        if(stackItem == null)
        {
            StackItemInfo stackInfo = StackItemTable.GetStackItemInfo(stackItemType);
            if (stackInfo == null)
                return null;

            // A count of 0 keeps unowned materials listed in the scroll view.
            stackItem = new StackInventoryItem(stackInfo.ID, 0);
        }

        return stackItem;
    }

    //옵션 체크시(켜질때만 사실 호출됨)
    public void OnToggleClick()
    {
        // Counts only toggles that are both visible and checked, so hidden toggles for missing
        // options never add to the price.
        int toggleCount = 0;
        for (int i = 0; i < m_toggles.Count; i++)
        {
            if (m_toggles[i].gameObject.activeSelf && m_toggles[i].value)
            {
                toggleCount++;
            }
        }

        m_selectedChangePrice = CostCalculator(toggleCount);
        // The "##,###" format renders 0 as an empty string, so zero is written as "0" directly;
        // nonzero prices are event adjusted before formatting.
        m_costData.text = (m_selectedChangePrice != 0) ? UIUnitConverter.GetCostWithCheckEvent(ServerLibrary.Packets.ServerEventType.Select_Option_Change, m_selectedChangePrice).ToString("##,###") : "0";
    }

    int CostCalculator(int count)
    {
        int toggleCost = m_oneCellPrice;

        // Both select confirm buttons are enabled here and disabled again below when nothing is
        // checked, so every toggle change refreshes their state.
        m_selectChangeUseGemConfirmButton.isEnabled = true;
        m_selectChangeConfirmButton.isEnabled = true;

        if(m_selectedItem.DynamicOptions == null || count == 0)
        {
            m_selectChangeUseGemConfirmButton.isEnabled = false;
            m_selectChangeConfirmButton.isEnabled = false;
            return 0; //선택한 옵션이 없는 경우 금액비활성화
        }
        

        int optionCount = m_selectedItem.DynamicOptions.Length;
        // Worked example: an item with four options, base price 100 and surcharge 50. Checking all
        // four returns 100; checking two returns 100 + 50 × 2 = 200; checking none returns 0.
        if (count == optionCount)
            return toggleCost; //옵션 수와 체크된 opt수가 일치하는 경우 = 현재 장착된 동적 옵션 수와 동일한 토글 체크시
        
        int unChecked = optionCount - count;
        return toggleCost + UnSelectedSlotCountCost * unChecked; //기본비용 + 단일슬롯 체크비용 * 체크되지않은 슬롯 수
    }
    
    public void OnButtonClick(GameObject target) //컨펌버튼
    {
        // Gem routes only open a confirm dialog; the request is sent later from
        // onConfirmByBackButton or onConfirmgroupByBackButton. Ticket and set routes send directly
        // with the ID currently in their material slot.
        if (target == m_selectChangeUseGemConfirmButton.gameObject) //선택 옵션 1칸을 젬으로 구매하여 변경
        {
            m_noticeDialog = Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(0,
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChangeUseGemStoneStr),
                                                                onConfirmByBackButton, onCancelByBackButton, -1, true);
        }
        else if (target == m_selectChangeConfirmButton.gameObject) //선택 옵션 변경
        {
            m_isGroupOptionChange = false;
            SendOptionChangeRequestPacket(m_selectedItem.ID, false, m_selectMaterialItemID, false, GetToggleState());
        }
        else if (target == m_groupChangeUseGemConfirmButton.gameObject) //전체 옵션 변경
        {
            m_noticeDialog = Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(0,
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                UIStringDatas.GetStringData(UIStringDatas.StringData.OptionGroupChangeUseGemStoneStr),
                                                                onConfirmgroupByBackButton, onCancelByBackButton, -1, true);
        }
        else if (target == m_groupChangeConfirmButton.gameObject) //전체 옵션 변경
        {
            // A prefix choice material first asks the player for a prefix;
            // OnConfirmButtonFromSelectOptionDialog then sends the group request with that prefix.
            if (m_selectedMaterialType == StackItemType.PrefixChoiceMaterial)
            {
                Engine.Instance.UIContainer.CreateSelectOptionDialog(m_selectedItem,OnConfirmButtonFromSelectOptionDialog);

            }else
            {
                // Set before sending so the reply plays the group effect and marks every option
                // NEW.
                m_isGroupOptionChange = true;
                SendOptionChangeRequestPacket(m_selectedItem.ID, false, m_groupMaterialItemID, true, GetToggleState());

            }
        }
        else if (target == m_questionButton.gameObject) //도움말
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_3);
        }
        else if (target == m_cancelButton.gameObject) //창 접기
        {
            fadeOutEffect(0);
        }
        else if(target == m_nextOptionPopup.gameObject) //추가 옵션 레벨업 정보 팝업
        {
            CreateOptionValueInfoList();
        }
        
    }

    void CreateOptionValueInfoList()
    {
        DynamicOptionGroupElement groupElement = DynamicOptionGroupTable.GetElement(m_selectedItem.DynamicOptionGroupID);
        // The option group's prefix index, together with the item's type, grade and region,
        // selects the description table shown in the info dialog.
        DynamicOptionPrefixType prefix = (DynamicOptionPrefixType)groupElement.PrefixIndex;
        
        ItemType targetType = m_selectedItem.Info.Type;
        GradeType targetGrade = m_selectedItem.Info.Grade;
        int rigionID = m_selectedItem.Info.RegionID;

        OptionDescriptionTable.Info descTable = OptionDescriptionTable.Get(targetType, targetGrade, rigionID, prefix);

        OptionInfoDialog infoDialog = Engine.Instance.UIContainer.CreateOptionInfoDialog();
        infoDialog.OpenDaialog(descTable);
    }

    void onConfirmByBackButton()
    {
        m_isGroupOptionChange = false;
        // Gem payment sends no material ID; the gem check in SendOptionChangeRequestPacket
        // compares against the select price.
        SendOptionChangeRequestPacket(m_selectedItem.ID, true, StackItemTableID.Invalid, false, GetToggleState());
    }

    void onConfirmgroupByBackButton()
    {
        m_isGroupOptionChange = true;
        // Same as the select gem route, but checked against the group price and sent as a group
        // change.
        SendOptionChangeRequestPacket(m_selectedItem.ID, true, StackItemTableID.Invalid, true, GetToggleState());
    }

    void onCancelByBackButton() //잼변경확인 팝업창 닫기용
    {
        // Releases the gem confirmation dialog created in OnButtonClick and clears the reference.
        Destroy(m_noticeDialog);
        m_noticeDialog = null;
    }

    void OnConfirmButtonFromSelectOptionDialog(DynamicOptionPrefixType prefixType)
    {
        m_isGroupOptionChange = true;
        SendOptionChangeRequestPacket(m_selectedItem.ID, false, m_groupMaterialItemID, true, GetToggleState(), prefixType);
    }

    private void SendOptionChangeRequestPacket(ItemID id, bool useGemStone, StackItemTableID stackItemID, bool type, byte[] chageState, DynamicOptionPrefixType prefixType = DynamicOptionPrefixType.None)
    {
        // Gem requests stop here when the balance is short; CheckGemStone has already shown the
        // not-enough-gems dialog.
        if (useGemStone && !CheckGemStone(type))
            return;

        ItemOptionChangeRequestPacket packet = new ItemOptionChangeRequestPacket();
        packet.ItemID = id;
        packet.UseGem = useGemStone;

        // Any prefix other than None makes this a Choice change, overriding the group or select
        // type; e.g. the prefix dialog route sends Choice, a plain ticket select sends Select.
        if ((int)prefixType != 0)
            packet.ChangeType = ItemOptionChangeRequestPacket.OptionChangeType.Choice;
        else
            packet.ChangeType = (type) ? ItemOptionChangeRequestPacket.OptionChangeType.Group : ItemOptionChangeRequestPacket.OptionChangeType.Select;

        // The material ID is only sent for material payments; gem requests leave it unset.
        if (!useGemStone)
            packet.StackItemTableID = stackItemID;

        // Positions come from GetToggleState and are sent for every change type, group changes
        // included.
        packet.OptionPositions = chageState;

        if (m_selectedMaterialType == StackItemType.PrefixChoiceMaterial)
            packet.MagicOptionType = prefixType;

        PacketBoomerangForGameServer<ItemOptionChangeRequestPacket, ItemOptionChangeConfirmPacket> sender
            = new PacketBoomerangForGameServer<ItemOptionChangeRequestPacket, ItemOptionChangeConfirmPacket>(packet);

        // The request runs as a coroutine on this component, and the reply is handed to
        // ItemOptionChangePacketRecieved.
        StartCoroutine(sender.Go(this, ItemOptionChangePacketRecieved));
    }

    bool CheckGemStone(bool isGroup)
    {
        // Compares the raw gem count with the group price or the current select price from
        // CostCalculator; e.g. 150 gems against a select price of 200 fails and opens the purchase
        // prompt with 200.
        long haveGem = Engine.Instance.InventoryManager.CurrentGem.RawValue;
        if (isGroup)
        {
            if (haveGem >= this.m_groupChangePrice)
                return true;
        }
        else
        {
            if (haveGem >= m_selectedChangePrice)
                return true;
        }

        //젬이 부족합니다. UI 생성
        Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, PurchaseType.Gem, (isGroup) ? m_groupChangePrice : m_selectedChangePrice);

        return false;
    }

    void ItemOptionChangePacketRecieved(ItemOptionChangeConfirmPacket packet)
    {
        // Cleared first so a failed reply leaves no stale packet; on failure the dialog is left
        // unchanged.
        m_savePacket = null;
        if (packet.Result == ItemOptionChangeConfirmPacket.ResultType.Success)
        {
            m_savePacket = packet;
            AudioController.Play("UI_Effect_conversion");
            // The group effect starts before SetData so it plays alongside the refresh.
            if (m_isGroupOptionChange)
                InstantiateEffect();

            SetRefreshData();
        }
    }

    void SetRefreshData()
    {
        InventoryManager IM = Engine.Instance.InventoryManager;

        //티켓 삭감
        IM.RefreshStackItem(m_savePacket.StackInventoryItem.StackItemTableID, m_savePacket.StackInventoryItem.Count);

        //옵션 변경한 정보, 젬 정보 반영
        List<DynamicOption> changedValue = new List<DynamicOption>();
        // Only the value ID and position of each returned option are copied into new DynamicOption
        // objects, and the resulting array replaces the item's options.
        for (int k = 0; k < m_savePacket.dynamicOptions.Length; k++)
        {
            DynamicOption option;
            option = new DynamicOption();
            option.DynamicOptionValueID = m_savePacket.dynamicOptions[k].DynamicOptionValueID;
            option.OptionValuePosition = m_savePacket.dynamicOptions[k].OptionValuePosition;
            changedValue.Add(option);
        }

        m_selectedItem.DynamicOptions = changedValue.ToArray();
        m_selectedItem.DynamicOptionGroupID = m_savePacket.DynamicOptionGroupID;
        //소지중인 장비 정보 젬 개수 반영
        IM.CurrentGem = m_savePacket.Gem;

        // Equipped items are equipped again at their index so the inventory manager picks up the
        // new options.
        if (m_selectedItem.IsEquip)
        {
            IM.EquipItem(m_selectedItem.ID, m_selectedItem.EquipIndex);
        }

        // Refresh mode keeps the checked toggles and marks the changed options NEW.
        SetData(m_selectedItem,true);
    }

    void InstantiateEffect()
    {
        // Without an effect prefab no effect is shown; the reroll still completes.
        if (m_changeEffect == null)
            return;

        GameObject effectInstanced = NGUITools.AddChild(this.m_changeEffectPos.gameObject, m_changeEffect);
        // The depth is set above the existing widgets under the effect position, so the particles
        // draw on top.
        effectInstanced.GetComponent<UIParticleSystem>().depth = NGUITools.CalculateNextDepth(this.m_changeEffectPos);
    }

    void SetToggleEffect(int parentIndex)
    {
        if (m_toggleEffect == null)
            return;

        GameObject effectInstanced = NGUITools.AddChild(this.m_newLabelObject[parentIndex].gameObject, m_toggleEffect);
        // Each call adds another effect child under the NEW label at a fixed offset.
        effectInstanced.transform.localPosition = new Vector3(125, -10, 0);
        effectInstanced.GetComponent<UIParticleSystem>().depth = NGUITools.CalculateNextDepth(this.m_newLabelObject[parentIndex]);
    }

    public void OnMaterialItemClick(StackItemTableID ID) //인벤토리 슬롯에 가로 스크롤뷰 아이템 클릭시(이미 재료칸에 세팅되있는 슬롯은 클릭 차단)
    {
        StackInventoryItem stackItem = Engine.Instance.InventoryManager.GetStackInventoryItem(ID);
        if (stackItem == null)
            return;

        if (stackItem.Info.StackItemType == StackItemType.OptionSelectMaterial)//옵션1칸변경재료일때
        {
            // A select ticket is ignored if it already fills the select slot. Otherwise it
            // replaces the slot, decrements its scroll view count and empties the group slot, so
            // only one material route is staged.
            if (m_selectMaterialItemID == ID)//재료칸에 이미 같은 아이템이 세팅되있으면
                return;

            m_selectedMaterialType = stackItem.Info.StackItemType;
            m_selectMaterialItemID = ID;
            m_selectChangeMaterialSlot.SetData(ID, false, SelectMaterialSlotClick); //세팅되어있던 슬롯상태를 바꾸고 새로운 슬롯 정보 저장
            RendererCountChecker(ID, true);

            if (m_groupMaterialItemID != StackItemTableID.Invalid)
                GroupMaterialSlotClick();
        }

        if(stackItem.Info.StackItemType == StackItemType.OptionGroupMaterial || stackItem.Info.StackItemType == StackItemType.PrefixChoiceMaterial)
        {
            // The group slot is emptied first, which restores its scroll view count, before the
            // clicked group or prefix item is placed; the select slot is then emptied for the same
            // one-route reason.
            if (m_groupMaterialItemID != StackItemTableID.Invalid)
                GroupMaterialSlotClick();

            if (m_groupMaterialItemID == ID)//재료칸에 이미 세팅되있는 아이템 클릭 을,
                return;

            m_selectedMaterialType = stackItem.Info.StackItemType;
            m_groupMaterialItemID = ID;
            m_groupChangeMaterialSlot.SetData(ID, false, GroupMaterialSlotClick);
            RendererCountChecker(ID, true);

            if (m_selectMaterialItemID != StackItemTableID.Invalid)
                SelectMaterialSlotClick();
        }

        // Prefix choice materials label the confirm buttons as a set change; the other two types
        // use the ticket text.
        string labelText = stackItem.Info.StackItemType == StackItemType.PrefixChoiceMaterial ?  UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeBySet) :  UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeByTicket);
        m_enableChangeConfirmBtnLabel.text = m_disableChangeConfirmBtnLabel.text = labelText;
        SetButtonState(stackItem.Info.StackItemType, true);

    }

    public void OnMinusMaterialItemClick(StackItemTableID ID) //재료칸에 있는 아이템들 재료 사용할 만큼 클릭해서 다시 빼기
    {
        StackInventoryItem stackItem = Engine.Instance.InventoryManager.GetStackInventoryItem(ID);
        if (stackItem == null)
            return;

        // Removing a material empties the matching slot, which restores one count in the scroll
        // view, and then hides the enabled confirm buttons.
        if(stackItem.Info.StackItemType == StackItemType.OptionSelectMaterial)//옵션1칸변경재료일때
        {
            SelectMaterialSlotClick();
        }

        if(stackItem.Info.StackItemType == StackItemType.OptionGroupMaterial || stackItem.Info.StackItemType == StackItemType.PrefixChoiceMaterial)
        {
            GroupMaterialSlotClick();
        }
        SetButtonState(stackItem.Info.StackItemType, false);
    }

    void SetButtonState(StackItemType type, bool isOn)
    {
        //1칸변경형
        bool isSelectRoute = type == StackItemType.OptionSelectMaterial;
        // On the select route the gem button is always shown and the ticket button only once a
        // ticket is placed; other types show the set button only once placed. The disabled
        // placeholder appears whenever nothing is placed, and the group buttons are left as they
        // are.
        m_selectChangeUseGemConfirmButton.gameObject.SetActive(isSelectRoute);
        m_selectChangeConfirmButton.gameObject.SetActive(isSelectRoute && isOn);

        //전체변경형
        m_selectChangeConfirmButtonSet.gameObject.SetActive(!isSelectRoute && isOn);

        m_disableSelectChangeConfirmButton.gameObject.SetActive(!isOn);
    }

    void SelectMaterialSlotClick() //한칸씩 옵션변경 슬롯 비우기
    {
        if (m_groupChangeMaterialSlot != null)
        {
            // Returns early when the slot is already empty, so callers can invoke it
            // unconditionally.
            if (m_selectMaterialItemID == StackItemTableID.Invalid)
                return;

            RendererCountChecker(m_selectMaterialItemID, false);
            m_selectMaterialItemID = StackItemTableID.Invalid;
            m_selectChangeMaterialSlot.DataClear();
        }
    }

    void GroupMaterialSlotClick() //전체 옵션변경 슬롯 비우기
    {
        if (m_selectChangeMaterialSlot != null)
        {
            // An empty group slot has nothing to restore, so nothing happens.
            if (m_groupMaterialItemID == StackItemTableID.Invalid)
                return;

            RendererCountChecker(m_groupMaterialItemID, false);
            m_groupMaterialItemID = StackItemTableID.Invalid;
            m_groupChangeMaterialSlot.DataClear();
        }
    }

    private void RendererCountChecker(StackItemTableID id, bool countChangeType)//인벤슬롯 변화시키기(스택내용물 0 인 판정처리용 외 밖에 있는 슬롯도 함께 변화가 있어서 처리함)
    {
        List<MaterialItemRenderer> rendererList = m_materialScrollView.materialRendererList;

        for(int i = 0; i < rendererList.Count; i++)
        {
            // Every renderer with the same table ID is adjusted: a decrease when the item moves
            // into a slot and an increase when it is taken back, so the shown counts match the
            // staged material.
            if(rendererList[i].m_stackTableID == id)
            {
                //chnage type true = 가로 인벤에서 슬롯클릭했을때 false = 재료칸에 세팅되있는 슬롯 다시 눌러서 원상복귀시킬때
                if (countChangeType)
                    rendererList[i].DecreaseBaseCount();
                else
                    rendererList[i].IncreaseBaseCount();
            }
        }
    }

    byte[] GetToggleState() //체크상태를 포지션값으로 변환해서 서버에 보내줌
    {
        List<byte> state = new List<byte>(); //바이트 리스트
        // Collects the indices of checked toggles, e.g. toggles 0 and 2 checked gives {0, 2}; byte
        // indices suffice for the four toggles.
        for (byte i = 0; i < m_toggles.Count; i++)
        {
            if (m_toggles[i].value == true)
                state.Add(i);
        }

        return state.ToArray();
    }

    public void OnForgeMenuClick()
    {
        // Menu bar navigation closes this dialog with no delay.
        fadeOutEffect(0);
    }
}
