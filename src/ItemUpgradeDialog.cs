/*
 * Runs the upgrade dialog for one equipment item or pet. The player picks stackable materials from
 * owned stock, and the dialog previews the experience they give, the resulting grade and the gold
 * cost. It then sends an upgrade request and applies the reply to the inventory. SetTargetSlot
 * must run first: it stores the target item, fills the owned-material grid and builds the icon and
 * menu bar, and Start then fades in and draws the target and working materials. Presses, clicks
 * and slider moves on owned-material renderers change m_workingMaterials through the add and
 * remove helpers, and every change redraws the working grid and recomputes the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Extends MaterialScrollView, which supplies the owned-material grid, its renderer list and lookup
/// helpers, and passes itself to the forge menu bar as its ForgeLinker.
/// </summary>
public class ItemUpgradeDialog : MaterialScrollView, ForgeLinker {
    /// <summary>
    /// Serves two checks: CanAddMaterial compares the number of working-material entries against
    /// it, and SetTargetSlot requires the item's level to equal it.
    /// </summary>
    public const int UPGRADE_MATERIAL_MAX_COUNT = 10;

    [Header("기타")]
    [SerializeField]
    private ForgeMenuBar m_forgeMenubarPrefab;

    [SerializeField, Header("작업대")] private GameObject m_itemIconAchor;
    [SerializeField]
    private InventoryRenderer m_inventoryRendererPrefab;

    [SerializeField]
    private UILabel m_propertyLimitMsgLabel;
    [SerializeField]
    private UILabel m_propertyLabel;
    [SerializeField]
    private UILabel m_informationLabel;

    [SerializeField]
    private UIProgressBar m_upgradeProgressbar;
    [SerializeField]
    private UIProgressBar m_upgradeExpectedProgressbar;
    [SerializeField]
    private UILabel m_upgradeGradeLabel;
    [SerializeField]
    private UILabel m_upgradePercentLabel;

    [SerializeField]
    private UIScrollView m_workingMaterialView;
    [SerializeField]
    private UIGrid m_workingMaterialGrid;

    [SerializeField]
    private UIContainerProxy m_upgradeButton;
    [SerializeField]
    private GameObject m_arrowObject;
    [SerializeField]
    private GameObject m_upgradeEffect;

    [Header("재료 부")]
    [SerializeField]
    private UIButton m_closeButton;

    [SerializeField]
    private UIButton m_openMiniShopButton0;
    [SerializeField]
    private UIButton m_openMiniShopButton1;
    [SerializeField]
    private UILabel m_openMiniShopButton0Label;
    [SerializeField]
    private UILabel m_openMiniShopButton1Label;

    [SerializeField, Space]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_invenTitleLabel;
    [SerializeField]

    private UILabel m_selectMaterialLabel;
    [SerializeField]
    private UILabel m_upgradeButtonLabel;
    [SerializeField]
    private UILabel m_itemUpgradeGuideMsg;

    [SerializeField, Space]
    private int m_rendererIdentifierNumber;
    [SerializeField]
    private UIButton m_questionButton;
    [SerializeField]
    private UILabel m_noHaveLabel1;
    [SerializeField]
    private UILabel m_noHaveLabel2;

    /// <summary>
    /// Sums experience and gold over every working entry as the per-unit table value times the
    /// entry count. For example, 3 units worth 10 exp and 100 gold plus 2 units worth 25 exp and
    /// 200 gold give 80 exp and 700 gold. An empty list yields 0 and 0.
    /// </summary>
    private static void CalcExpectedExpAndCost(
            List<ServerLibrary.Packets.StackInventoryItem> workingMats,
            out int expectedExp, out int expectedCost) {

        expectedExp = 0;
        expectedCost = 0;

        for (int i = 0; i < workingMats.Count; ++i) {
            var stackItemInfo = StackItemTable.GetInfo(workingMats[i].StackItemTableID);
            expectedExp += stackItemInfo.ItemUpgradeExp * workingMats[i].Count;
            expectedCost += stackItemInfo.ItemUpgradeGold * workingMats[i].Count;
        }

        // Only a positive cost goes through the event adjustment, so an empty selection stays at
        // zero gold.
        if (0 < expectedCost) {
            int origin = expectedCost;
            expectedCost = UIUnitConverter.GetCostWithCheckEvent(ServerEventType.Item_Upgrade, origin);
        }
    }

    /// <summary>
    /// Finds how many units of one material are needed for a result. It raises level one unit at a
    /// time and asks the item about level times the unit's exp, until the fourth output of
    /// GetUpgradeItemInfo (held in remain) is nonzero. It then returns that unit count. A null item
    /// or material returns 0 without looking anything up.
    /// </summary>
    public static int CalcExpectedExp(InventoryItem selectedItem, ServerLibrary.Packets.StackInventoryItem workingMats) {
        if (selectedItem == null || workingMats == null)
            return 0;


        int level = 0;
        int exp = 0;
        int remain = 0;
        int count = 0;
        bool isMaxGrade = false;

        var stackItemInfo = StackItemTable.GetInfo(workingMats.StackItemTableID);

        // remain starts at 0, so the body runs at least once and level is at least 1 on return.
        while (remain == 0) {
            ++level;
            exp = stackItemInfo.ItemUpgradeExp * level;
            ItemInfo nextItemInfo;
            selectedItem.GetUpgradeItemInfo(exp, out nextItemInfo, out count, out remain, out isMaxGrade);
        }

        return level;
    }

    /// <summary>
    /// Returns whole upgrades plus progress into the next grade. The progress is remainExp divided
    /// by the exp that grade needs, taken from the pet grade table for pets and from the item grade
    /// table for everything else. For example, 2 upgrades with 50 of 200 exp left over give 2.25.
    /// </summary>
    private static float GetExpectedLevelRatio(ItemInfo nextItemInfo, int remainExp, int upgradeCount) {
        float expectedLevel = (float)upgradeCount;
        int expForUpgrade = 0;

        if (nextItemInfo.Type == ItemType.Pet) {
            expForUpgrade = PetGradeTable.GetExp(nextItemInfo.GetGradeKey().ItemGrade);
        } else {
            ItemGradeInfo itemGradeInfo = ItemGradeTable.GetGradeInfo(nextItemInfo.GetGradeKey());
            expForUpgrade = itemGradeInfo.NeedUpgradeExp(nextItemInfo.Type);
        }

        // Returns a flat 1 when the next grade needs no exp. The caller's modulo turns that 1 into
        // 0, so the bar shows empty.
        if (0 < expForUpgrade) {
            expectedLevel += remainExp / (float)expForUpgrade;
        } else {
            expectedLevel = 1f;
        }

        return expectedLevel;
    }

    /// <summary>
    /// Grade shown by the last preview. InvalidateTargetItemExpectedExp compares against it to
    /// decide whether to play the grade-up effect, and SetTargetSlot seeds it with the item's
    /// current grade.
    /// </summary>
    private GradeType m_prevGrade;

    private bool m_canUpgrade;
    private Action<bool> m_cbCanUpgrade;

    /// <summary>
    /// Item being upgraded. Almost every method dereferences it, so it must be set through
    /// SetTargetSlot before Start runs. After a grade change on the server it is replaced by the
    /// new item.
    /// </summary>
    private InventoryItem m_selectedItem;
    private Action OnUpgradeDelegate;

    private ForgeMenuBar m_forgeMenuBar;

    /// <summary>
    /// Owned material chosen by the last press. It gates OnClickOwnedMaterial, and
    /// OnClickWorkingMaterial clears it.
    /// </summary>
    private ServerLibrary.Packets.StackInventoryItem m_selectedOwnMaterialItem;
    private InventoryRenderer m_inventoryItemRenderer;

    /// <summary>
    /// Materials queued for the upgrade, with at most one entry per StackItemTableID because the
    /// add path looks up an existing entry before creating one. Entries whose count falls to zero
    /// stay in the list until removed by id. TryToUpgrade sends the whole list to the server.
    /// </summary>
    private readonly List<ServerLibrary.Packets.StackInventoryItem> m_workingMaterials = new List<ServerLibrary.Packets.StackInventoryItem>();
    private readonly List<ServerLibrary.Packets.StackInventoryItem> m_ownedMaterials = new List<ServerLibrary.Packets.StackInventoryItem>();

    /// <summary>
    /// Starts fully transparent so the first frame does not flash before Start fades in.
    /// </summary>
    private void Awake() {
        TweenAlpha.Begin(gameObject, 0f, 0f);
    }

    /// <summary>
    /// Fades the dialog in from alpha 0 to 1 over 0.3 seconds, then draws the target panel and the
    /// working grid before setting the labels, since all of these read m_selectedItem.
    /// </summary>
    private void Start() {
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.3f, 1.0f);
        tweenAlpha.method = UITweener.Method.EaseIn;
        tweenAlpha.from = 0;

        InvalidateTargetItem();
        InvalidateWorkingMaterials();
        InitLabels();
    }

    /// <summary>
    /// Picks pet or equipment wording for every caption. The pet branch leaves the first shop
    /// button label and the guide message untouched, since pets hide both shop buttons.
    /// </summary>
    private void InitLabels() {
        if (m_selectedItem.Info.Type == ItemType.Pet) {
            m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgrade);
            m_invenTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgradeItemSelect);
            m_informationLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgradeGuide2);
            m_selectMaterialLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgradeGuide3);

            m_noHaveLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgradeItemNone);
            m_noHaveLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetCoversionGuide2);

            m_upgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetMenuBtn1);
            m_openMiniShopButton1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PetBuy);
        } else {
            m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Growth);
            m_invenTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UpgradeMaterialChoice);
            m_informationLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.InventoryUpgradeImformation);
            m_selectMaterialLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChooseMaterial);
            m_noHaveLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemUpgradeNoHaveMaterial1);
            m_noHaveLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemUpgradeNoHaveMaterial2);
            m_upgradeButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Growth);

            m_openMiniShopButton0Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyDefenceItem);
            m_openMiniShopButton1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyWeaponItem);
            m_itemUpgradeGuideMsg.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UpgradeInfoLabel);
        }
    }

    /// <summary>
    /// Redraws the target panel: name or stat text, level-limit message, the current-exp bar and
    /// the preview. For pets it also clears the event badge on the upgrade button.
    /// </summary>
    private void InvalidateTargetItem() {
        if (m_selectedItem.Info.Type == ItemType.Pet) {
            m_propertyLimitMsgLabel.gameObject.SetActive(false);

            m_propertyLabel.text = m_selectedItem.Info.Name;
        } else {
            bool isEnoughLevel;
            // For equipment, the arrow is shown only when the player's level meets the item's
            // required level. Otherwise the limit message is replaced with the dialog's own
            // no-level text.
            var limitMsg = UIUnitConverter.RequireLvCheck(m_selectedItem.Info.RequireLv, Engine.Instance.PlayerInfo.Level.RawValue, out isEnoughLevel, ItemCategory.Equip);
            if (!isEnoughLevel) {
                limitMsg = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemUpgradeDialogHasNoLevelLimitMsg);
            }
            m_propertyLimitMsgLabel.text = limitMsg;

            m_propertyLabel.text = m_selectedItem.GetValueDescAppendLevelValue;
            m_arrowObject.SetActive(isEnoughLevel);
        }

        // The exp needed for the next grade comes from the same two tables GetExpectedLevelRatio
        // uses, here keyed by the current item's grade.
        var itemInfo = ItemTable.GetItemInfo(m_selectedItem.ItemTableID);

        float needExp = 0;

        if (m_selectedItem.Info.Type == ItemType.Pet) {
            m_openMiniShopButton0.gameObject.SetActive(false);
            m_openMiniShopButton1.gameObject.SetActive(false);

            needExp = PetGradeTable.GetExp(itemInfo.GetGradeKey().ItemGrade);
        } else {
            var itemGradeInfo = ItemGradeTable.GetGradeInfo(itemInfo.GetGradeKey());
            needExp = itemGradeInfo.NeedUpgradeExp(itemInfo.Type);
        }

        // Float division, so the bar shows fractional progress; 30 exp of a needed 120 sets it to
        // 0.25.
        m_upgradeProgressbar.value = m_selectedItem.Exp / needExp;


        InvalidateTargetItemExpectedExp();

        // The badge is cleared after the preview refresh so that pet dialogs never show an event
        // badge on the upgrade button.
        if (m_selectedItem.Info.Type == ItemType.Pet) {
            var eventBadge = m_upgradeButton.GetComponent<EventBadge>();
            eventBadge.serverEventType = null;
            eventBadge.m_eventBadge.SetActive(false);
        }
    }

    /// <summary>
    /// Creates the item icon renderer once under the anchor, with zero position and unit scale, and
    /// refreshes its data on every call.
    /// </summary>
    private void InvalidateItemIcon() {
        if (m_inventoryItemRenderer == null) {
            m_inventoryItemRenderer = Instantiate(m_inventoryRendererPrefab);
            m_inventoryItemRenderer.transform.parent = m_itemIconAchor.transform;
            m_inventoryItemRenderer.transform.localPosition = Vector3.zero;
            m_inventoryItemRenderer.transform.localScale = Vector3.one;
        }
        m_inventoryItemRenderer.setData(m_selectedItem, null);
    }

    /// <summary>
    /// Recomputes the whole preview from m_workingMaterials: expected exp and cost, the resulting
    /// grade, the expected bar and percent, the grade-up effect and the upgrade button.
    /// </summary>
    private void InvalidateTargetItemExpectedExp() {

        int expectedExp;
        int expectedCost;
        CalcExpectedExpAndCost(m_workingMaterials, out expectedExp, out expectedCost);

        ItemInfo nextItemInfo;
        int remainExp;
        int upgradeCount;
        bool isMaxGrade;
        // Asks the item which grade the expected exp reaches, how much exp is left over and how
        // many upgrades happen.
        m_selectedItem.GetUpgradeItemInfo(expectedExp, out nextItemInfo, out remainExp, out upgradeCount, out isMaxGrade);

        // A max-grade result fills the bar. Otherwise only the fractional part is kept, so a ratio
        // of 2.25 shows as 0.25 and the percent label reads 25 in fixed-point form.
        float expectedLevel = isMaxGrade ? 1 : (GetExpectedLevelRatio(nextItemInfo, remainExp, upgradeCount) % 1);

        m_upgradeExpectedProgressbar.value = expectedLevel;

        m_upgradePercentLabel.text = string.Format("{0}%", (expectedLevel * 100).ToString("F"));

        // When the materials reach at least one upgrade, the current-exp bar is hidden and only
        // the expected bar remains.
        if (0 < upgradeCount) {

            NGUITools.SetActive(m_upgradeProgressbar.gameObject, false);
        } else {

            NGUITools.SetActive(m_upgradeProgressbar.gameObject, true);
        }

        // Prefixes the display grade with the colour code for that grade.
        m_upgradeGradeLabel.text = UIDefines.ItemGradeToColorCode(nextItemInfo.Grade, ItemCategory.Equip) + UIDefines.SystemGradeToDisplayGrade(nextItemInfo.Grade);

        // The effect plays only when the previewed grade rises above the last one shown. Storing
        // the new grade right after means the effect plays once per rise, not on every refresh.
        PlayUpgradeEffect(m_prevGrade < nextItemInfo.Grade);
        m_prevGrade = nextItemInfo.Grade;
        Debug.Log(m_prevGrade);

        // Called without the flag, CanUpgrade checks only that materials are queued, so the button
        // can be enabled while gold is short. The gold check happens when the button is pressed.
        bool canUpgrade = CanUpgrade();
        m_upgradeButton.SetText(Util.GetCurrencyFormat(expectedCost, false));

        m_upgradeButton.button.isEnabled = canUpgrade;
    }

    private void PlayUpgradeEffect(bool isShow) {
        if (!isShow)
            return;

        var alphaAnimations = m_upgradeEffect.GetComponentsInChildren<TweenAlpha>();
        for (int i = 0; i < alphaAnimations.Length; ++i) {
            alphaAnimations[i].ResetToBeginning();
            alphaAnimations[i].PlayForward();
        }

        var scaleAnimations = m_upgradeEffect.GetComponentsInChildren<TweenScale>();
        for (int i = 0; i < scaleAnimations.Length; ++i) {
            scaleAnimations[i].ResetToBeginning();
            scaleAnimations[i].PlayForward();
        }
    }

    /// <summary>
    /// Syncs the working grid to m_workingMaterials by index. It reuses existing children, adds
    /// renderers for extra entries and destroys surplus children from the end. The grid is
    /// repositioned only when children were added or removed.
    /// </summary>
    private void InvalidateWorkingMaterials() {
        bool needRepos = false;

        var childList = m_workingMaterialGrid.GetChildList();

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            MaterialItemRenderer itemRenderer;

            // Children beyond the current count are cloned from the base class's material renderer
            // prefab.
            if (childList.Count <= i) {
                itemRenderer = NGUITools.AddChild(m_workingMaterialGrid.gameObject, _materialRenderer.gameObject).GetComponent<MaterialItemRenderer>();
                needRepos = true;
            } else {
                itemRenderer = m_workingMaterialGrid.GetChild(i).GetComponent<MaterialItemRenderer>();
            }

            itemRenderer.setData(m_selectedItem, m_workingMaterials[i], OnClickWorkingMaterial,
                isSelected: true, isCount: false);
            itemRenderer.m_minusSprite.SetActive(true);
        }

        // Walks backwards so destroying surplus children does not shift the indices still to
        // visit.
        for (int i = childList.Count - 1; i >= m_workingMaterials.Count; i--) {
            Destroy(m_workingMaterialGrid.GetChild(i).gameObject);
            needRepos = true;
        }

        if (needRepos) {
            m_workingMaterialGrid.Reposition();
            m_workingMaterialView.ResetPosition();
        }

        // The 'select material' hint shows only while nothing is queued.
        m_selectMaterialLabel.gameObject.SetActive(m_workingMaterials.Count == 0);

        InvalidateTargetItemExpectedExp();
    }

    /// <summary>
    /// Updates the count on one material's renderer. If no renderer exists yet for that id, as for
    /// a newly added entry, it falls back to rebuilding the whole grid.
    /// </summary>
    private void InvalidateWorkingMaterial(ServerLibrary.Packets.StackInventoryItem material) {
        var materialRenderer = FindWorkingMaterialRenderer(material.StackItemTableID);

        if (materialRenderer == null) {
            InvalidateWorkingMaterials();
            return;
        }

        materialRenderer.SetBaseCount(material.Count);

        m_workingMaterialGrid.Reposition();

        InvalidateTargetItemExpectedExp();
    }

    /// <summary>
    /// Rebuilds the owned-material list for the target. It picks the stack type (pet, weapon,
    /// armour, or generic upgrade material) from the item's type and category, then keeps only
    /// materials whose grade equals the item's grade.
    /// </summary>
    private void InvalidateOwnedMaterials() {
        m_ownedMaterials.Clear();

        StackItemType stackItemType = StackItemType.UpgradeMaterial;
        if (m_selectedItem.Info.Type == ItemType.Pet) {
            stackItemType = StackItemType.PetUpgradeMaterial;
        } else if (m_selectedItem.Info.Category == ItemCategory.WeaponGear) {
            stackItemType = StackItemType.WeaponUpgradeMaterial;
        } else if (m_selectedItem.Info.Category == ItemCategory.DefenceGear) {
            stackItemType = StackItemType.ArmorUpgradeMaterial;
        }

        StackInventoryItem[] orgConfirmPacketMaterialStackItems = Engine.Instance.InventoryManager.ExtractStackItems(stackItemType);

        List<StackInventoryItem> list = new List<StackInventoryItem>();
        for (int i = 0; i < orgConfirmPacketMaterialStackItems.Length; i++) {
            if (m_selectedItem.Info.Grade != orgConfirmPacketMaterialStackItems[i].Info.Grade)
                continue;
            list.Add(orgConfirmPacketMaterialStackItems[i]);
        }

        for (int i = 0; i < list.Count; i++) {
            m_ownedMaterials.Add(list[i]);
        }

        setInventoryData(list.ToArray());
    }

    /// <summary>
    /// Linear search of the working grid by stack id; returns null when no child matches.
    /// </summary>
    private MaterialItemRenderer FindWorkingMaterialRenderer(StackItemTableID materialId) {
        var childList = m_workingMaterialGrid.GetChildList();

        for (int i = 0; i < childList.Count; ++i) {
            var itemRenderer = childList[i].GetComponent<MaterialItemRenderer>();

            if (itemRenderer.m_stackTableID == materialId) {
                return itemRenderer;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds deltaCount units of a material to the working list, creating a zero-count entry on
    /// first use. The result is clamped to 0..maxCount; with 3 queued, delta 5 and max 6, the count
    /// becomes 6.
    /// </summary>
    private void AddToWorkingMaterail(StackItemTableID materialId, int deltaCount, int maxCount) {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume, 0f, 0f);

        ServerLibrary.Packets.StackInventoryItem material = null;

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == materialId) {
                material = m_workingMaterials[i];
                break;
            }
        }

        if (material == null) {
            material = new ServerLibrary.Packets.StackInventoryItem(materialId, 0);
            m_workingMaterials.Add(material);
        }

        // Clamping at 0 keeps a negative delta from driving the count below zero. The entry stays
        // in the list even at zero.
        material.Count = Mathf.Clamp(material.Count + deltaCount, 0, maxCount);

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == materialId) {
                InvalidateWorkingMaterial(m_workingMaterials[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Takes deltaCount units off the matching working entry, clamped to 0..the owned count, so 5
    /// minus 2 leaves 3. The entry stays in the list at zero and the single renderer is refreshed.
    /// </summary>
    private void RemoveToWorkingMaterail(ServerLibrary.Packets.StackInventoryItem ownedMaterial, int deltaCount) {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume, 0f, 0f);

        ServerLibrary.Packets.StackInventoryItem m_material = null;

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == ownedMaterial.StackItemTableID) {
                m_material = m_workingMaterials[i];
                break;
            }
        }

        m_material.Count = Mathf.Clamp(m_material.Count - deltaCount, 0, ownedMaterial.Count);

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == ownedMaterial.StackItemTableID) {
                InvalidateWorkingMaterial(m_workingMaterials[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Drops the first entry with this id from the working list and resets the count shown on the
    /// matching owned renderer, if there is one.
    /// </summary>
    private void RemoveFromWorkingMaterial(StackItemTableID materialId) {
        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == materialId) {
                m_workingMaterials.RemoveAt(i);
                break;
            }
        }

        var rematerail = FindInventoryMaterialItemRenderer(materialId);
        if (rematerail != null) {
            rematerail.ResetCount();
        }
    }

    /// <summary>
    /// False when nothing is queued. With checkAndShowMsg set, it also compares the expected cost
    /// with current gold and opens the not-enough-gold dialog for the shortfall; a 700 cost against
    /// 500 gold reports 200.
    /// </summary>
    private bool CanUpgrade(bool checkAndShowMsg = false) {

        if (m_workingMaterials.Count == 0) {
            return false;
        }

        int expectedExp;
        int expectedCost;
        CalcExpectedExpAndCost(m_workingMaterials, out expectedExp, out expectedCost);

        var lackGold = expectedCost - Engine.Instance.InventoryManager.CurrentGold.RawValue;
        if (checkAndShowMsg && 0 < lackGold) {
            Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, PurchaseType.Gold, (int)lackGold, null, null);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Refuses another unit when the queued exp already covers all exp the item still needs for
    /// upgrading, when the list holds more entries than the constant allows, or when this
    /// material's queued count already equals the owned count.
    /// </summary>
    private bool CanAddMaterial(
            List<ServerLibrary.Packets.StackInventoryItem> workingMaterials,
            ServerLibrary.Packets.StackInventoryItem ownedMaterial) {
        int expectedExp;
        int expectedCost;
        CalcExpectedExpAndCost(workingMaterials, out expectedExp, out expectedCost);

        int remainExp = m_selectedItem.GetTotalRemainExpForUpgrade();

        // Equality also refuses: with 500 exp remaining, a queued total of 500 blocks further
        // additions.
        if (remainExp <= expectedExp) {
            return false;
        }

        if (UPGRADE_MATERIAL_MAX_COUNT < workingMaterials.Count) {
            return false;
        }

        for (int i = 0; i < workingMaterials.Count; ++i) {
            if (workingMaterials[i].StackItemTableID == ownedMaterial.StackItemTableID) {
                if (workingMaterials[i].Count == ownedMaterial.Count) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Tapping a queued material removes it entirely, clears the press selection, rebuilds the
    /// working grid and preview, and unhighlights every owned renderer.
    /// </summary>
    private void OnClickWorkingMaterial(StackItemTableID materialId) {
        AudioController.Play("UI_Effect_charge_count", Options.SfxVolume, 0f, 0f);

        m_selectedOwnMaterialItem = null;
        RemoveFromWorkingMaterial(materialId);
        InvalidateWorkingMaterials();

        ResetOwnedMaterialRendererState();
    }

    private void ResetOwnedMaterialRendererState() {
        for (int i = 0; i < materialRendererList.Count; i++) {
            materialRendererList[i].SetSelected(false, true);
        }
    }

    /// <summary>
    /// Runs on each repeat of a held press. If adding is allowed, the owned renderer's count goes
    /// down by one unit. Pressing a different material first moves the selection highlight to it
    /// and recomputes its slider limit.
    /// </summary>
    protected void OnPressOwnedMaterial(ServerLibrary.Packets.StackInventoryItem ownedMaterial) {
        if (!CanAddMaterial(m_workingMaterials, ownedMaterial)) {
            return;
        }

        var ownedMaterialRenderer = FindInventoryMaterialItemRenderer(ownedMaterial.StackItemTableID);
        ownedMaterialRenderer.DecreaseCountWithBase();

        // SetSelectedOwnedMaterial uses its argument, not the field, so the field can be assigned
        // afterwards.
        if (m_selectedOwnMaterialItem == null || m_selectedOwnMaterialItem.StackItemTableID != ownedMaterial.StackItemTableID) {
            SetSelectedOwnedMaterial(ownedMaterial);
        }

        m_selectedOwnMaterialItem = ownedMaterial;
    }

    /// <summary>
    /// 재료 선택 On, Off 처리
    /// </summary>
    /// <param name="selectedOwnItem"></param>
    private void SetSelectedOwnedMaterial(ServerLibrary.Packets.StackInventoryItem selectedOwnItem) {
        // Only the renderer whose id matches is highlighted. It also gets its slider cap from
        // GetMaxCountBySelectedMaterial, and its slider is moved to match.
        for (int i = 0; i < materialRendererList.Count; i++) {
            materialRendererList[i].SetSelected(materialRendererList[i].m_stackTableID == selectedOwnItem.StackItemTableID, true);

            if (materialRendererList[i].m_stackTableID == selectedOwnItem.StackItemTableID) {
                materialRendererList[i].m_canUseMaxCount = GetMaxCountBySelectedMaterial(selectedOwnItem);
                materialRendererList[i].SetSliderValuePos();
            }
        }

    }

    /// <summary>
    /// Clicks take effect only after a press has selected a material. The add check uses that
    /// selected material, and the count is taken from the clicked id's renderer.
    /// </summary>
    private void OnClickOwnedMaterial(StackItemTableID ownedMaterialID) {
        if (m_selectedOwnMaterialItem == null) {
            return;
        }

        if (!CanAddMaterial(m_workingMaterials, m_selectedOwnMaterialItem)) {
            return;
        }

        var ownedMaterialRenderer = FindInventoryMaterialItemRenderer(ownedMaterialID);
        ownedMaterialRenderer.DecreaseCountWithBase();
    }

    /// <summary>
    /// Gives one unit back to the owned renderer for this material.
    /// </summary>
    private void OnRemoveOnOwnedMaterial(ServerLibrary.Packets.StackInventoryItem ownedMaterial) {
        var ownedMaterialRenderer = FindInventoryMaterialItemRenderer(ownedMaterial.StackItemTableID);
        ownedMaterialRenderer.IncreaseCountWithBase();
    }

    /// <summary>
    /// Turns an absolute slider count into a delta against the working entry. With 2 queued, a
    /// slider value of 5 adds 3 (capped at the owned count) and a value of 1 removes 1. An equal
    /// value, or a missing entry with a zero value, changes nothing.
    /// </summary>
    private void SetMaterialCountBySlider(ServerLibrary.Packets.StackInventoryItem ownedMaterial, int changedMaterialCount) {
        ServerLibrary.Packets.StackInventoryItem target = null;

        for (int i = 0; i < m_workingMaterials.Count; ++i) {
            if (m_workingMaterials[i].StackItemTableID == ownedMaterial.StackItemTableID) {
                target = m_workingMaterials[i];
                break;
            }
        }

        if (target == null || target.Count < changedMaterialCount) {
            int getMaterial = target == null ? changedMaterialCount : changedMaterialCount - target.Count;
            AddToWorkingMaterail(ownedMaterial.StackItemTableID, getMaterial, ownedMaterial.Count);
        } else if (target.Count > changedMaterialCount) {
            RemoveToWorkingMaterail(ownedMaterial, target.Count - changedMaterialCount);
        }
    }



    /// <summary>
    /// Routes clicks by comparing the sender with each button's GameObject. The first shop button
    /// always opens the armour shop, and the second opens the pet or weapon shop depending on the
    /// target.
    /// </summary>
    public void OnButtonClick(GameObject _target) {
        if (m_closeButton.gameObject == _target) {
            FadeOutEffect();
        } else if (m_upgradeButton.button.gameObject == _target) {
            StartCoroutine(TryToUpgrade());
        } else if (m_openMiniShopButton0.gameObject == _target) {
            GoShopMiniDialog(LinkShopInfo.ShopLinkType.ItemGrade_Armor, UIStringDatas.GetStringData(UIStringDatas.StringData.BuyDefenceItem));
        } else if (m_openMiniShopButton1.gameObject == _target) {
            if (m_selectedItem.Info.Type == ItemType.Pet) {
                GoShopMiniDialog(LinkShopInfo.ShopLinkType.Pet, UIStringDatas.GetStringData(UIStringDatas.StringData.PetBuy));
            } else {
                GoShopMiniDialog(LinkShopInfo.ShopLinkType.ItemGrade_Weapon, UIStringDatas.GetStringData(UIStringDatas.StringData.BuyWeaponItem));
            }
        } else if (m_questionButton.gameObject == _target) {
            if (m_selectedItem.Info.Type == ItemType.Pet) {
                Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_11);
            } else {
                Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_1);
            }
        }
    }


    /// <summary>
    /// Coroutine that checks gold with messages, sends the item id and working materials, and waits
    /// for the reply. It stops with the dialog still open if the check fails or the exchange does
    /// not succeed. Once a reply arrives, the dialog fades out whatever result the server gave.
    /// </summary>
    private IEnumerator TryToUpgrade() {
        if (!CanUpgrade(true)) yield break;

        var requestPacket = new ItemUpgradeRequestPacket(m_selectedItem.ID, m_workingMaterials.ToArray());

        var boomerang = new PacketBoomerangForGameServer<ItemUpgradeRequestPacket, ItemUpgradeConfirmPacket>(requestPacket);

        // Waits until the round trip finishes before the result is read.
        yield return StartCoroutine(boomerang.Go(this));

        if (boomerang.Result != PacketBoomerangResult.Success) yield break;

        var confirmPacket = boomerang.receivedPacket;
        if (confirmPacket.Result == ItemUpgradeConfirmPacket.ResultType.Success) {
            var inventory = Engine.Instance.InventoryManager;
            var uiContainer = Engine.Instance.UIRoot.GetComponentInChildren<UIContainer>();

            // Gold is taken from the server's value, not computed locally.
            inventory.CurrentGold = confirmPacket.CurrentGold;

            // An invalid new item id means the item only gained exp: the inventory is refreshed,
            // the exp-up dialog is shown and the new exp is stored on the same item.
            if (confirmPacket.NewInventoryItem.ID == ItemID.Invalid) {
                inventory.Refresh();
                uiContainer.CreateItemExpUpDialog(m_selectedItem, confirmPacket.ItemExp, OnUpgradeDelegate);
                m_selectedItem.Exp = confirmPacket.ItemExp.RawValue;
            } else {
                // Otherwise the grade changed: the inventory swaps the old item for the returned
                // one, and the success dialog gets both so it can show before and after.
                var oldItem = m_selectedItem;
                m_selectedItem = confirmPacket.NewInventoryItem;

                Engine.Instance.InventoryManager.ReplaceItem(oldItem.ID, confirmPacket.NewInventoryItem);
                uiContainer.CreateItemUpgradeSuccessDialog(oldItem, m_selectedItem, OnUpgradeDelegate);
            }

            // Each material in the reply is subtracted from the stored stack, so a stack of 10
            // with 3 returned ends at 7.
            for (int i = 0; i < confirmPacket.MaterialStackItems.Length; ++i) {
                var target = inventory.GetStackInventoryItem(confirmPacket.MaterialStackItems[i].StackItemTableID);
                inventory.RefreshStackItem(confirmPacket.MaterialStackItems[i].StackItemTableID,
                                                  target.Count - confirmPacket.MaterialStackItems[i].Count, false);
            }

            // Notifies the opener after the inventory and stacks are updated.
            if (null != OnUpgradeDelegate) {
                OnUpgradeDelegate();
            }
        }

        FadeOutEffect();
    }

    /// <summary>
    /// Entry point used by whoever opens the dialog. An item whose level is not exactly the
    /// constant, or whose grade is SS, destroys the dialog at once. Otherwise it stores the item
    /// and grade and fills the owned materials, icon and menu bar before Start runs.
    /// </summary>
    public void SetTargetSlot(InventoryItem item, Action OnUpgrade) {
        if (item.Level != UPGRADE_MATERIAL_MAX_COUNT || item.Info.Grade == GradeType.SS) {
            Dispose();
            return;
        }

        m_selectedItem = item;
        m_prevGrade = m_selectedItem.Info.Grade;
        InvalidateOwnedMaterials();
        InvalidateItemIcon();
        CreateMenuBar();

        OnUpgradeDelegate = OnUpgrade;
    }

    /// <summary>
    /// Creates the forge menu bar once as a child with zero position and unit scale, then sets its
    /// mode to pet upgrade or item upgrade and passes this dialog as the linker.
    /// </summary>
    private void CreateMenuBar() {
        if (m_forgeMenuBar == null) {
            m_forgeMenuBar = Instantiate(m_forgeMenubarPrefab);
            m_forgeMenuBar.transform.parent = transform;
            m_forgeMenuBar.transform.localPosition = Vector3.zero;
            m_forgeMenuBar.transform.localScale = Vector3.one;
        }

        ForgeMenuDialogType changedMenuDialogType = m_selectedItem.Info.Type == ItemType.Pet ? ForgeMenuDialogType.PetUpgrade : ForgeMenuDialogType.Upgrade;
        m_forgeMenuBar.SetData(changedMenuDialogType, m_selectedItem, this);
    }

    private void GoShopMiniDialog(LinkShopInfo.ShopLinkType type, string title) {
        Engine.Instance.UIContainer.CreateShopMiniDialog(type, title);
    }

    /// <summary>
    /// Syncs the owned-material grid to the given array by index. New renderers get their
    /// identifier from the stack id only when created. Every renderer gets the item, material and
    /// click, press, remove and slider callbacks. Surplus children are destroyed and the rest are
    /// sorted.
    /// </summary>
    public override void setInventoryData(ServerLibrary.Packets.StackInventoryItem[] _arguments) {
        var childList = _scrollViewGrid.GetChildList();

        for (int i = 0; i < _arguments.Length; ++i) {
            MaterialItemRenderer itemRenderer;

            if (childList.Count <= i) {
                itemRenderer = RendererInstantiate(i);
                itemRenderer.m_Identifier.m_identifier = _arguments[i].StackItemTableID.RawValue;
            } else {
                itemRenderer = childList[i].GetComponent<MaterialItemRenderer>();
            }

            itemRenderer.setData(m_selectedItem, _arguments[i], OnClickOwnedMaterial, true, false);
            itemRenderer.OnPressRepeatDelegate = OnPressOwnedMaterial;
            itemRenderer.RemoveMaterialEvent = OnRemoveOnOwnedMaterial;
            itemRenderer.OnCountEventFromSlider = SetMaterialCountBySlider;
        }

        for (int i = childList.Count - 1; i >= _arguments.Length; i--) {
            Destroy(childList[i].gameObject);
        }

        OnSortRenderer();
    }

    /// <summary>
    /// Computes the slider cap for one material: the number of its units needed to cover the exp
    /// still missing after every other queued material, rounded up, and never more than the owned
    /// count.
    /// </summary>
    private int GetMaxCountBySelectedMaterial(ServerLibrary.Packets.StackInventoryItem selectedMaterialItem) {
        int upgradeCount = -1;
        int totalRemainExpForUpgrade = m_selectedItem.GetTotalRemainExpForUpgrade();
        int expectedExp = 0;
        for (int i = 0; i < m_workingMaterials.Count; i++) {
            if (m_workingMaterials[i].StackItemTableID == selectedMaterialItem.StackItemTableID)
                continue;

            StackItemInfo stackItemInfo = StackItemTable.GetInfo(m_workingMaterials[i].StackItemTableID);
            expectedExp += stackItemInfo.ItemUpgradeExp * m_workingMaterials[i].Count;
        }

        // For example, 500 exp still needed with 120 from other materials leaves 380.
        int remainExpSum = totalRemainExpForUpgrade - expectedExp;

        // 380 with 100 exp per unit divides to 3 with 80 left over, so the cap becomes 4. With
        // only 2 owned, the cap below drops it to 2.
        bool isRemain = remainExpSum % selectedMaterialItem.Info.ItemUpgradeExp > 0;
        upgradeCount = isRemain
                                ? remainExpSum / selectedMaterialItem.Info.ItemUpgradeExp + 1
                                : remainExpSum / selectedMaterialItem.Info.ItemUpgradeExp;

        if (selectedMaterialItem.Count < upgradeCount) {
            upgradeCount = selectedMaterialItem.Count;
        }

        return upgradeCount;
    }

    /// <summary>
    /// Fades to transparent over 0.05 seconds. When the tween finishes, NGUI calls Dispose on this
    /// object by name, so the dialog is destroyed only after the fade.
    /// </summary>
    private void FadeOutEffect() {
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.05f, 0.0f);
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "Dispose";
        tweenAlpha.method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// Destroys the whole dialog object, including the item icon and menu bar that were parented
    /// under it.
    /// </summary>
    private void Dispose() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Closes the dialog with the same fade as the close button.
    /// </summary>
    public void OnForgeMenuClick() {
        FadeOutEffect();
    }
}
