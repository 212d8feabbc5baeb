/*
 * Changes the value of one equipment item by spending either one value-change material or gems.
 * SetData loads the item, builds the menu bar, item preview, material slot and material list, and
 * starts in gem mode. Picking a material switches to the material confirm button, and clearing the
 * slot switches back. Either path sends ItemValueChangeRequestPacket. On success
 * OnRecieveItemValueChange updates the item, the local material count and the gem balance, plays
 * an effect and shows old and new values. m_materialItemID and m_isMaxValue decide which button is
 * shown and enabled, and Dispose refreshes the inventory when the dialog closes.
 */
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System.Collections.Generic;
using System.Linq;

public class ValueChangeDialog : DialogComponent, ForgeLinker
{
    public UILabel m_titleLabel;        	//제목 라벨

    public UILabel m_itemValueLabel;        //주강화치
    public UILabel m_itemLevelLimitLabel;   //요구 레벨
    public UILabel m_nowValueTitleLabel;        //before effect
    public UILabel m_nextValueTitleLabel;       //after effect
    public UILabel m_needMaterialTitle;         //소요 재료
    public UILabel m_itemOptionData;            //before값
    public UILabel m_newItemOptionData;         //after값
    public UILabel m_confirmButtonLabel;        //확인버튼 label
    public UILabel m_minMaxValueLabel;          //아이템 효과치 min-max
    public UILabel m_valueChangeInfoLabel;      //재련 말풍선 도움말
    public UILabel m_costInfoLabel;             //재련 비용
    public GameObject m_container;
    public UISprite m_oldMaxMark;
    public UISprite m_newMaxMark;
    public UILabel m_valueTitleUnit0;           //효과 이펙트
    public UILabel m_valueTitleUnit1;           //타이틀 이펙트

    public ForgeMenuBar m_forgeMenuBarPrefab;   //forge용 탭
    public GameObject m_materialRendererContainer;
    public NeedMaterialSlot m_materialSlotPrefab;
    public MaterialScrollView m_materialScrollView;
    public InventoryRenderer m_inventoryRendererPrefeb;
    public Animator m_valueChangeAnimator;

    public UIButton m_confirmUseGemButton;
    public UIButton m_confirmButton;
    public UIButton m_cancelButton;
    public UIButton m_questionButton;
    public GameObject m_changeEffect;
    public GameObject m_changeEffectPos;
    public GameObject m_levelArrowObject;

    private InventoryItem m_selectedItem;
    /// <summary>
    /// Material picked for the next request; Invalid means none, which also marks a gem request for
    /// the success handler.
    /// </summary>
    private StackItemTableID m_materialItemID;

    private InventoryRenderer m_inventoryRenderer;
    private ForgeMenuBar m_forgeMenuBar;
    private NeedMaterialSlot m_materialSlot;

    public UILabel m_gradeLabel;
    public UISprite m_gradeSprite;

    /// <summary>
    /// Value shown as "before". RefreshOptionData prints it and then replaces it with the new
    /// value; e.g. 30 changed to 42 shows 30 then 42 and leaves 42 here for the next change.
    /// </summary>
    private int m_oldValue;
    /// <summary>
    /// Gem cost read from the item's grade table. The label shows the event-adjusted cost, while
    /// CheckGemStone compares against this stored value.
    /// </summary>
    private int m_changeCost;
    private bool m_isMaxValue = false;
    protected override void Start()
    {
        base.Start();

        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChange);              //"강화치 변경";
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChange);      //"강화치 변경";
        m_valueChangeInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChangeTip);  //강화치 변경 설명
        // Stays disabled until a material is picked.
        m_confirmButton.isEnabled = false;
    }

    protected override void Dispose()
    {
        base.Dispose();
        // Runs when the dialog closes, so other inventory views pick up the changed value and
        // counts.
        Engine.Instance.InventoryManager.Refresh();
    }

    public void SetData(InventoryItem item)
    {
        m_selectedItem = item;

        CreateMenuBar();
        // Clears any earlier material pick before the buttons are set up again.
        m_materialItemID = StackItemTableID.Invalid;
        bool isGreaterLv;
        // The out flag from the level check decides whether the level arrow is shown.
        m_itemLevelLimitLabel.text = UIUnitConverter.RequireLvCheck(item.Info.RequireLv, Engine.Instance.PlayerInfo.Level.RawValue, out isGreaterLv, ItemCategory.Equip);
        m_levelArrowObject.SetActive(isGreaterLv);
        m_oldValue = item.GetValue();
        m_isMaxValue = false;
        // Enabled before CheckMaxLevel so that an item already at its maximum ends up locked.
        m_confirmUseGemButton.isEnabled = true;
        CheckMaxLevel();
        m_itemOptionData.text = m_oldValue.ToString();
        m_valueTitleUnit0.text = item.ValueTypeString;
        m_valueTitleUnit1.text = item.ValueTypeString;
        m_minMaxValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MinimumValue) + " " + item.Info.MinValue + " ~ " + UIStringDatas.GetStringData(UIStringDatas.StringData.MaximumValue) + " " + item.Info.MaxValue;    //최소 강화치 : 최대 강화치:
        m_nowValueTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BeforeEffect) + " " + item.ValueTypeString;     //기존 효과치
        m_nextValueTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AfterEffect) + " " + item.ValueTypeString;       //변경 효과치
        // Placeholder until a change succeeds.
        m_newItemOptionData.text = "-";
        m_needMaterialTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NeedMaterial);  //소요 재료
        m_itemValueLabel.text = item.GetValueDescAppendLevelValue;

        // The preview is created once and reused when SetData or RefreshOptionData loads an item
        // again.
        if (m_inventoryRenderer == null)
        {
            m_inventoryRenderer = Instantiate(m_inventoryRendererPrefeb) as InventoryRenderer;
            m_inventoryRenderer.transform.parent = m_container.transform;
            m_inventoryRenderer.transform.localScale = Vector3.one;
            m_inventoryRenderer.transform.localPosition = Vector3.zero;
        }
        m_inventoryRenderer.setData(item);

        ItemGradeInfo gradeInfo = ItemGradeTable.GetGradeInfo(item.GetGradeKey());
        m_changeCost = gradeInfo.Need_ValueChangeGem;

        // "##,###" groups thousands, e.g. 12500 prints "12,500"; a zero cost prints as an empty
        // string.
        m_costInfoLabel.text = UIUnitConverter.GetCostWithCheckEvent(ServerEventType.Item_Value_Change, m_changeCost).ToString("##,###");

        // These handlers are removed and added again on every SetData call, so calling it twice on
        // one dialog registers them once.
        m_materialScrollView.OnInventoryStackItemClick -= OnMaterialItemClick;
        m_materialScrollView.OnInventoryStackMinusItemClick -= UnSelectButton;
        m_materialScrollView.OnInventoryStackItemClick += OnMaterialItemClick;
        m_materialScrollView.OnInventoryStackMinusItemClick += UnSelectButton;
        SetMaterialStackItemRenderer(item.Info.NativeCategory);
        ShowButtonState(false);
        SetGradeSprite(); 
    }

    private void SetMaterialStackItemRenderer(ItemCategory nativeItemCategory)
    {
        if (m_materialSlot == null)
        {
            m_materialSlot = Instantiate(m_materialSlotPrefab) as NeedMaterialSlot;
            m_materialSlot.transform.parent = m_materialRendererContainer.transform;
            m_materialSlot.transform.localPosition = Vector3.zero;
            m_materialSlot.transform.localScale = Vector3.one;
        }

        StackItemTableID id;

        // Guardian equipment uses its own material type; every other category uses the standard
        // one.
        if (nativeItemCategory == ItemCategory.GuardianEquip)
            id = StackItemTable.GetStackItemInfo(StackItemType.GuardianValueChangeMaterial).ID;
        else
            id = StackItemTable.GetStackItemInfo(StackItemType.ValueChangeMaterial).ID;

        m_materialSlot.SetData(id, true, MaterialSlotClick);

        List<StackInventoryItem> items = new List<StackInventoryItem>();
        // A single entry for the needed material; its count is 0 when none is owned, so the list
        // still shows it.
        StackInventoryItem item = new StackInventoryItem();

        InventoryManager inevntoryManager = Engine.Instance.InventoryManager;
        StackInventoryItem stackItem = inevntoryManager.GetStackInventoryItem(id);

        item.StackItemTableID = id;
        item.Count = stackItem == null ? 0 : stackItem.Count;

        items.Add(item);

        m_materialScrollView.setInventoryData(items.ToArray());
    }

    private void SetGradeSprite()
    {
        SetItemGrade(m_gradeSprite, m_gradeLabel);
    }

    private void SetItemGrade(UISprite gradeSprte, UILabel gradeLabel)
    {
        gradeLabel.text = UIUnitConverter.GetItemGradeText(m_selectedItem);
        gradeSprte.spriteName = UIUnitConverter.GetItemGradeSpriteName(m_selectedItem);
    }

    private void CreateMenuBar()
    {
        if (m_forgeMenuBar == null)
        {
            m_forgeMenuBar = Instantiate(m_forgeMenuBarPrefab) as ForgeMenuBar;
            m_forgeMenuBar.transform.parent = base.transform;
            m_forgeMenuBar.transform.localPosition = Vector3.zero;
            m_forgeMenuBar.transform.localScale = Vector3.one;
        }

        // Passes this dialog as the ForgeLinker along with the selected item.
        m_forgeMenuBar.SetData(ForgeMenuDialogType.ValueChange, m_selectedItem, this);
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_confirmButton.gameObject)
        {
            // Disabled at once so the same request is not sent twice; picking a material enables
            // it again.
            SendValueRequestPacket(m_selectedItem.ID, m_materialItemID);
            m_confirmButton.isEnabled = false;
        }
        else if (target == m_confirmUseGemButton.gameObject)
        {
            // Gem use needs a confirmation dialog first; its confirm callback sends the gem
            // request.
            Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(0,
                                                                        UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                                        UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                        UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChangeUseGemStoneStr),
                                                                        CreateGemStoneUseNoticeDialog);
        }
        else if (target == m_questionButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_4);
        }
        else
        {
            // Any other button closes the dialog.
            fadeOutEffect();
        }
    }

    private void CreateGemStoneUseNoticeDialog()
    {
        SendValueRequestPacket(m_selectedItem.ID, m_materialItemID, true);
    }

    private void SendValueRequestPacket(ItemID id, StackItemTableID stackItemID, bool useGem = false)
    {
        // A gem request the player cannot afford shows the not-enough-gems dialog and sends
        // nothing.
        if (useGem && !CheckGemStone())
            return;
        ItemValueChangeRequestPacket packet = new ItemValueChangeRequestPacket();
        packet.ItemID = id;
        packet.StackItemTableID = useGem ? StackItemTableID.Invalid : stackItemID;
        // For a gem request the field is cleared as well, so the success handler takes no material
        // from the stack.
        m_materialItemID = useGem ? StackItemTableID.Invalid : stackItemID;
        packet.UseGem = useGem;

        PacketBoomerangForGameServer<ItemValueChangeRequestPacket, ItemValueChangeConfirmPacket> boomer = new PacketBoomerangForGameServer<ItemValueChangeRequestPacket, ItemValueChangeConfirmPacket>(packet);
        StartCoroutine(boomer.Go(this, OnRecieveItemValueChange, true));
    }

    private bool CheckGemStone()
    {
        long gemStoneCount = Engine.Instance.InventoryManager.CurrentGem.RawValue;

        // Enough gems when the balance is at least the cost; e.g. 100 gems against a cost of 100
        // passes.
        if (gemStoneCount >= m_changeCost)
            return true;
        Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, PurchaseType.Gem, m_changeCost);

        return false;
    }

    private void OnRecieveItemValueChange(ItemValueChangeConfirmPacket packet)
    {
        // On failure nothing changes in the dialog.
        if (packet.IsSuccess)
        {
            m_selectedItem.Value = packet.ItemValue;
            Engine.Instance.InventoryManager.AddOrAppendItem(m_selectedItem, true, false, false);

            if (m_materialItemID != StackItemTableID.Invalid)
            {
                StackInventoryItem stackItem = Engine.Instance.InventoryManager.GetStackInventoryItem(m_materialItemID);

                // Takes one material locally to match the server's use and pushes the new count to
                // the inventory.
                stackItem.Count--;
                Engine.Instance.InventoryManager.RefreshStackItem(m_materialItemID, stackItem.Count, false);
            }
            // The gem balance comes from the reply, which covers both material and gem requests.
            Engine.Instance.InventoryManager.CurrentGem = packet.Gem;

            InstantiateEffect();
            RefreshOptionData(m_selectedItem);
        }
    }

    private void RefreshOptionData(InventoryItem item)
    {
        m_selectedItem = item;
        // Clearing the pick before SetMaterialStackItemRenderer rebuilds the list from inventory
        // counts that already include the used material.
        m_materialItemID = StackItemTableID.Invalid;
        m_itemOptionData.text = m_oldValue.ToString();
        m_oldValue = item.GetValue();

        m_newItemOptionData.text = item.GetValue().ToString();
        m_itemValueLabel.text = item.GetValueDescAppendLevelValue;
        SetMaterialStackItemRenderer(item.Info.NativeCategory);
        ShowButtonState(false);
        m_confirmUseGemButton.isEnabled = true;
        m_inventoryRenderer.setData(item);
        CheckMaxLevel();
        SetGradeSprite();
    }

    /// <summary>
    /// Only ever locks; nothing here clears m_isMaxValue, so the lock lasts until SetData loads
    /// another item.
    /// </summary>
    private void CheckMaxLevel()
    {
        // The lock applies at or above the maximum; e.g. MaxValue 50 and a value of 50 disable
        // both buttons.
        if (m_oldValue >= m_selectedItem.Info.MaxValue)
        {
            m_confirmUseGemButton.isEnabled = false;
            m_confirmButton.isEnabled = false;
            m_isMaxValue = true;
        }
    }

    private void InstantiateEffect()
    {
        // Without an effect prefab neither the sound nor the effect plays.
        if (m_changeEffect == null)
            return;
        AudioController.Play("UI_Effect_conversion", Options.SfxVolume);
        GameObject InvesntoryObject = NGUITools.AddChild(m_changeEffectPos.gameObject, m_changeEffect);
        UIParticleSystem eff = InvesntoryObject.GetComponent<UIParticleSystem>();
        // NGUI's next depth places the particles above the widgets already under the effect
        // position.
        eff.depth = NGUITools.CalculateNextDepth(m_changeEffectPos);
    }

    public void OnMaterialItemClick(StackItemTableID ID)
    {
        StackInventoryItem item = Engine.Instance.InventoryManager.GetStackInventoryItem(ID);
        // A material the player does not own is ignored.
        if (item == null)
            return;
        // At maximum value a short notice appears and no material is taken.
        if(m_isMaxValue)
        {
            Engine.Instance.UIContainer.CreateNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.NowMaxValue), null, string.Empty, NoticeWindow.CloseType.Timer, 0.5f, -1);
            m_confirmButton.isEnabled = false;
            return;
        }
        if (m_materialSlot == null)
            return;
        // Picking the same material again does nothing, so its shown count is not lowered twice.
        if (m_materialItemID == ID)
            return;
        ShowButtonState(true);
        m_materialSlot.SetData(ID, false, MaterialSlotClick);
        m_materialItemID = ID;      
        // Lowers the listed count by one to show the item reserved for this change;
        // MaterialSlotClick gives it back.
        RendererCountChecker(ID, true);
        m_confirmButton.isEnabled = true;
        // Material and gem modes exclude each other, so the gem button is disabled while a
        // material is picked.
        m_confirmUseGemButton.isEnabled = false;
    }

    public void UnSelectButton(StackItemTableID ID)
    {
        MaterialSlotClick();
    }

    public void MaterialSlotClick()
    {
        if (m_materialSlot != null)
        {
            // Gives back the count taken in OnMaterialItemClick before the id is cleared; with no
            // pick the Invalid id matches no row.
            RendererCountChecker(m_materialItemID, false);
            m_materialItemID = StackItemTableID.Invalid;
            m_materialSlot.DataClear();
            m_confirmButton.isEnabled = false;

            // The gem button returns only while the item is below its maximum.
            m_confirmUseGemButton.isEnabled = !m_isMaxValue;
            ShowButtonState(false);
        }
    }

    private void ShowButtonState(bool notUseGem)
    {
        // Exactly one of the two confirm buttons is visible: the material button when notUseGem is
        // true, the gem button otherwise.
        m_confirmUseGemButton.gameObject.SetActive(!notUseGem);
        m_confirmButton.gameObject.SetActive(notUseGem);
    }

    /// <summary>
    /// Adjusts every list row holding this id: true lowers its shown count and false raises it.
    /// </summary>
    private void RendererCountChecker(StackItemTableID id, bool countChangeType)
    {
        List<MaterialItemRenderer> list = m_materialScrollView.materialRendererList;

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].m_stackTableID != id)
                continue;
            if (countChangeType)
            {
                list[i].DecreaseBaseCount();
            }
            else
            {
                list[i].IncreaseBaseCount();
            }
        }
    }

    public void OnForgeMenuClick()
    {
        // Chosen from the forge menu bar, this closes the dialog.
        fadeOutEffect();
    }
}
