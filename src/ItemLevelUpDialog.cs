using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

public class ItemLevelUpDialog : DialogComponent, ForgeLinker
{
    /// <summary>
    /// Colour set applied to the success-rate value label's gradient, its title label and its
    /// background sprite; GetPercentColors copies one entry out of levelupColors.
    /// </summary>
    [Serializable]
    private struct LevelupColors
    {
        [SerializeField]
        public Color effect;
        [SerializeField]
        public Color title;
        [SerializeField]
        public Color valueTop;
        [SerializeField]
        public Color valueBottom;
    }
    /// <summary>
    /// Read only by GetPercentColors, which reads entry 5 in every branch, so the inspector array
    /// needs at least six entries.
    /// </summary>
    [HeaderAttribute("기타")]
    [SerializeField]
    private LevelupColors[] levelupColors;

    public const int USE_OPTION_MATERIAL_ITEM_LEVEL_MIN = 10;
    public const int OPTION_MATERIAL_NEED_COUNT = 1;
    /// <summary>
    /// Cloned under materialListView by InvalidateOwnedMaterialList, once for each owned-material
    /// index that has no renderer yet.
    /// </summary>
    public ItemLevelupMaterialRenderer materialRendererPrefab;
    /// <summary>
    /// Instantiated once by CreateMenuBar into m_forgeMenuBar and reused on later SetData calls.
    /// </summary>
    public ForgeMenuBar forgeMenuBarPrefab;
    private ForgeMenuBar m_forgeMenuBar;

    /// <summary>
    /// Played through AudioController by ShowItemLevelupResult on SUCCESS; failSoundName is used
    /// for both FAIL and LEVEL_DOWN.
    /// </summary>
    public string successSoundName;
    public string failSoundName;

    public UIButton closeButton;
    public UIButton m_questionButton;

    /// <summary>
    /// Looked up under the UI root the first time SetData creates the workbench renderers.
    /// ShowItemLevelupResult opens its notice and success dialogs through it, so it is null until
    /// SetData has run once.
    /// </summary>
    private UIContainer m_uiContainer;

    /// <summary>
    /// Set in SetData from the item's Category. When true, CanLevelup and TryToInsertAllMaterials
    /// read their requirements from CostumeLevelTable instead of ItemLevelTable.
    /// </summary>
    private bool m_isCostume = false;

    [HeaderAttribute("작업대")]
    public ObjectInstantiator       targetItemRendererInstantiator;
    InventoryRenderer _targetItemRenderer;
    /// <summary>
    /// Creates the renderer from targetItemRendererInstantiator on first read and caches it. It
    /// returns null if no instantiator is assigned.
    /// </summary>
    public InventoryRenderer targetItemRenderer
    {
        get
        {
            if(_targetItemRenderer == null && targetItemRendererInstantiator != null)
                _targetItemRenderer = targetItemRendererInstantiator.InstantiateNow<InventoryRenderer>();
            return _targetItemRenderer;
        }
    }

    /// <summary>
    /// Comparison labels. SetBeforeMaterialLabels writes header index 2, before indexes 1 to 3 and
    /// after indexes 1 and 2, so each array must reach those indexes.
    /// </summary>
    public UILabel[]                baHeaderLabels;
    public UILabel[]                baBeforeLabels;
    public UILabel[]                baAfterLabels;

    /// <summary>
    /// One instantiator per workbench slot, used in order by SetData. InvalidateWorkingMaterialList
    /// and SetMaterialView index renderers 0 to 2, so at least three are needed.
    /// </summary>
    public ObjectInstantiator[]     materialRendererInstantiators;

    /// <summary>
    /// Seconds to wait before showing a result while the level-up scene plays. Awake takes it from
    /// the village logic if one exists, else from the camp-fire logic, else keeps 1.
    /// </summary>
    private float m_delayForScenePlay;
    /// <summary>
    /// Cleared before each result wait and set by Skip; once true, OnShowItemLevelupResultDelay
    /// stops waiting and shows the result at once.
    /// </summary>
    private bool m_skip;

    /// <summary>
    /// Shows working slot 2, the third working entry. Its button sends that material back to the
    /// owned list through OnButtonClick.
    /// </summary>
    public UIContainerProxy         optionMaterialContainer;
    /// <summary>
    /// Its value is copied into staticAutoInsertMaterialsToggleValue on each click, and Awake
    /// copies it back, so the choice carries over to the next dialog.
    /// </summary>
    public UIContainerProxy         autoInsertMaterialsToggle;
    public UILabel                  levelupChanceTitleLabel;
    public UILabel                  levelupChanceValueLabel;
    public UILabel                  levelupFailTitleLabel;
    public UILabel                  levelupFailValueLabel;
    public UISprite                 levelupChanceBg;
    public UIContainerProxy         levelupButton;
    /// <summary>
    /// Static list of the material types shown in the owned list. SetMaterialTypes rewrites it for
    /// each target, and every instance shares it.
    /// </summary>
    public static StackItemType[]   materialTypes;
    /// <summary>
    /// Survives the dialog; Awake restores the toggle from it.
    /// </summary>
    public static bool              staticAutoInsertMaterialsToggleValue;
    /// <summary>
    /// Holds the StackItemType of the last stone AddWorkingMaterial placed in working slot 0,
    /// starting at All. ReadyForLevelup puts the bless stone in slot 0 when this equals the
    /// target's bless stone type.
    /// </summary>
    private static StackItemType    staticLastInsertedStoneIsBlessStone = StackItemType.All;

    public const int                STONE_WORKING_MATERIAL_SHARED_SLOT = 0;
    /// <summary>
    /// Static intent to place a prevent stone; TryToInsertAllMaterials adds one when it is set.
    /// SetData clears it unless the dialog is reopened, RemoveWorkingMaterial clears it when the
    /// prevent stone is taken off, the accessory request path recomputes it, and
    /// PacketReceiveProcess clears it once a stone is consumed.
    /// </summary>
    public static bool              isTryToInsertPreventStone = false;
    [NonSerialized]
    bool                            m_isUsePreventStone = false;

    [HeaderAttribute("보유 재료부")]
    public Transform                materialListView;

    /// <summary>
    /// Hidden in Awake; OnButtonClick still routes its clicks to CreateShopMiniDialog.
    /// </summary>
    public UIButton     buyMaterialButton;

    InventoryItem       _targetItem;
    /// <summary>
    /// Workbench slots built by ReadyForLevelup. Non-costume items get three entries (stone, extra
    /// material, prevent stone) and costumes get two (extra material, prevent stone), each starting
    /// as a zero-count placeholder. MakeZeroCountMaterials drops types it cannot resolve, which
    /// shifts the later entries down.
    /// </summary>
    List<StackInventoryItem> _workingMaterials;
    /// <summary>
    /// Stack item ID that MakeZeroCountMaterials uses for the SpecialStone entry when the target's
    /// grade is X.
    /// </summary>
    private const int immortalStoneId = 5141200;

    /// <summary>
    /// Every owned-list renderer created so far. It holds the same objects as
    /// _ownedMaterialRenderers, and SetMaterialView toggles renderers through this list.
    /// </summary>
    readonly List<ItemLevelupMaterialRenderer> _MaterialRenderers = new List<ItemLevelupMaterialRenderer>();
    readonly List<ItemLevelupMaterialRenderer> _workingMaterialRenderers = new List<ItemLevelupMaterialRenderer>();
    readonly List<ItemLevelupMaterialRenderer> _ownedMaterialRenderers = new List<ItemLevelupMaterialRenderer>();
    /// <summary>
    /// Available count per material type: the inventory count minus the amount placed on the
    /// workbench, one entry per resolved materialTypes element. GetOwnedMaterials builds it lazily.
    /// ShowItemLevelupResult nulls it after a failure so the next read rebuilds it for the current
    /// level.
    /// </summary>
    List<StackInventoryItem> _ownedMaterials;   //보유중인 재료 목록. 혹시 모를 동시성 문제를 대비해 일단은 인스펙터에 노출시키지 않는다.
    public Vector2 materialRendererScale = Vector2.one;

    protected override void Awake()
    {
        base.Awake();

        this.m_delayForScenePlay = 1;
        // Only one delay source is used: the village logic wins over the camp-fire logic, and the
        // default of 1 second stays if neither is in the scene.
        VillageLogicScript villageLogic = FindObjectOfType<VillageLogicScript>();
        if(villageLogic != null)
        {
            this.m_delayForScenePlay = villageLogic.m_itemLevelupPlaySec;
        }
        else
        {
            CampFireLogicScript campFireLogic = FindObjectOfType<CampFireLogicScript>();

            if(campFireLogic != null)
            {
                this.m_delayForScenePlay = campFireLogic.m_itemLevelupPlaySec;
            }
        }

        // Restores the toggle from the static value so the auto-insert choice carries over between
        // dialogs.
        autoInsertMaterialsToggle.toggle.value = staticAutoInsertMaterialsToggleValue;

        buyMaterialButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Asks the inventory manager to refresh once the base teardown has run.
    /// </summary>
    protected override void Dispose()
    {
        base.Dispose();

        Engine.Instance.InventoryManager.Refresh();
    }
    /// <summary>
    /// Casts the menu bar index to ForgeMenuDialogType, runs ForgeMenuAction for the same item, and
    /// then fades this dialog out.
    /// </summary>
    void OnClickMenubarButton(int index, ItemID targetID)
    {
        //메뉴 전환 후 창 닫기
        ForgeMenuAction action = Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();
        action.Execute((ForgeMenuDialogType)index, targetID);

        fadeOutEffect();
    }

    /// <summary>
    /// Main redraw for the target item. It refreshes the item view, the comparison labels, the
    /// success rate, the bonus rate, the gold cost and the button state, and finally redraws the
    /// workbench slots.
    /// </summary>
    void InvalidateTargetItem()
    {
        // A missing target, or a level that has reached the grade maximum, closes the dialog
        // instead of redrawing it.
        if(_targetItem == null || ItemMaxLevelHelper.GetMaxItemLevel(_targetItem.Info.Grade) <= _targetItem.Level)
        {
            DisposeImplement();
            return;
        }

        targetItemRenderer.setData(_targetItem, null);
        SetBeforeMaterialLabels();

        // Both tables are read for every item. The costume row feeds only the costume rate, while
        // info also supplies the gold cost shown on the button for costumes too.
        ItemLevelInfo info = ItemLevelTable.GetItemLevelInfo(_targetItem.GetLevelKey());
        CostumeLevelInfo costumeLevelInfo = CostumeLevelTable.Get(_targetItem.Level);
        float newPercent = 0;

        // The bless rate applies when a stone of the target's bless type sits in any working slot.
        // Rates are stored in hundredths of a percent, so a table value of 7500 becomes 75 and
        // displays as 75.00%.
        StackItemType bStone = GetBlessStone(_targetItem.Info);
        StackItemTableID bStone_id = StackItemTable.GetStackItemInfo(bStone).ID;

        if(GetWorkingMaterial(bStone_id) != null)
        {
            if(_targetItem.Info.NativeCategory != ItemCategory.Costume)
            {
                if(_targetItem.Info.Type == ItemType.Weapon)
                    newPercent += (info.W_BlessSuccessRate * 0.01f);
                else
                    newPercent += (info.BlessSuccessRate * 0.01f);
            }
            else
            {
                newPercent += (costumeLevelInfo.BlessSuccessRate * 0.01f);
            }
        }
        else
        {
            if(_targetItem.Info.NativeCategory != ItemCategory.Costume)
            {
                if(_targetItem.Info.Type == ItemType.Weapon)
                    newPercent += (info.W_SuccessRate * 0.01f);
                else
                    newPercent += (info.SuccessRate * 0.01f);
            }
            else
            {
                newPercent += (costumeLevelInfo.SuccessRate * 0.01f);
            }
        }

        // AddLevelupRate uses the same hundredths scale, so 250 displays as 2.50%. The fail title
        // and value labels are used to show this bonus.
        float bonusPercent = (_targetItem.AddLevelupRate) * 0.01f;
        levelupFailTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogLevelupBonusTitle);
        levelupFailValueLabel.text = bonusPercent.ToString("0.00") + "%";

        LevelupColors color;
        GetPercentColors(newPercent, out color);
        levelupChanceValueLabel.text = newPercent.ToString("0.00") + "%";     
        levelupChanceValueLabel.gradientTop = color.valueTop;
        levelupChanceValueLabel.gradientBottom = color.valueBottom;
        levelupChanceTitleLabel.color = color.title;
        levelupChanceBg.color = color.effect;

        levelupButton.SetText(Util.GetCurrencyFormat(info.NeedLevelupGold));

        // The button is enabled from CanLevelup here; TryToLevelup checks CanLevelup again before
        // sending.
        SetLevelupButtonState(CanLevelup());

        // Runs last because it may overwrite levelupChanceValueLabel with 0.00 when slot 0 is
        // empty.
        InvalidateWorkingMaterialList();
    }

    /// <summary>
    /// Fills the before and after columns: the current level and GetValue plus LevelValue, then
    /// level + 1 and GetValue plus NextLevelValue.
    /// </summary>
    void SetBeforeMaterialLabels()
    {
        baHeaderLabels[2].text = _targetItem.ValueTypeString;

        // Levels are clamped to 0..MaxItemLevel. With a maximum of 15, for example, an item at
        // level 15 shows 15 in both columns.
        int lv = Mathf.Clamp(_targetItem.Level, 0, ItemMaxLevelHelper.MaxItemLevel);
        baBeforeLabels[1].text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogBAbefore1, lv.ToString());

        baBeforeLabels[2].text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogBAbefore2, Util.GetCurrencyFormat(_targetItem.GetValue() + _targetItem.LevelValue));

        // The fourth before label is always hidden.
        baBeforeLabels[3].gameObject.SetActive(false);

        lv = Mathf.Clamp(_targetItem.Level + 1, 0, ItemMaxLevelHelper.MaxItemLevel);
        baAfterLabels[1].text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogBAafter1, lv.ToString());

        baAfterLabels[2].text = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogBAafter2, Util.GetCurrencyFormat(_targetItem.GetValue() + _targetItem.NextLevelValue));
    }

    /// <summary>
    /// Redraws workbench renderers 0 and 1 from working entries 0 and 1, then renderer 2 and
    /// optionMaterialContainer from entry 2 when it exists. Both lists must hold at least two
    /// entries; ReadyForLevelup and SetData provide them.
    /// </summary>
    void InvalidateWorkingMaterialList()
    {
        /* 재료 넣는 부분 필렌더러 세팅. */
        var idx = 0;
        var materialRenderer = _workingMaterialRenderers[idx];
        var materialItem = _workingMaterials[idx];
        // The minus mark and the button are enabled only for a placed material, since clicking the
        // slot sends the material back.
        bool active = materialItem.Count > 0;
        materialRenderer.SetData(materialItem, idx);
        materialRenderer.ShowMinusMark(active);
        materialRenderer.SetButtonEnabled(active);
        // Shows the placed count against the required count when GetNeedMaterialCount returns a
        // positive value; types with no requirement get an empty top label.
        int maxNeedMaterialCount = GetNeedMaterialCount(_targetItem, materialItem.Info.StackItemType);
        if(0 < maxNeedMaterialCount)
        {
            materialRenderer.SetTopLabel(String.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NeedItemCount), materialItem.Count, maxNeedMaterialCount));
        }
        else
        {
            materialRenderer.SetTopLabel(String.Empty);
        }

        // An empty slot 0 replaces the rate set by InvalidateTargetItem with 0.00 followed by the
        // percent text.
        if(materialItem.Count == 0)
        {
            double newPercent = 0;

            levelupChanceValueLabel.text = newPercent.ToString("0.00") + UIStringDatas.GetStringData(UIStringDatas.StringData.PercentText);
        }

        //두번째 재료.
        idx = 1;
        materialRenderer = _workingMaterialRenderers[idx];
        materialItem = _workingMaterials[idx];
        active = materialItem.Count > 0;
        materialRenderer.SetData(materialItem, idx);
        materialRenderer.ShowMinusMark(active);
        materialRenderer.SetButtonEnabled(active);
        maxNeedMaterialCount = GetNeedMaterialCount(_targetItem, materialItem.Info.StackItemType);
        if(0 < maxNeedMaterialCount)
        {
            materialRenderer.SetTopLabel(String.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NeedItemCount), materialItem.Count, maxNeedMaterialCount));
        }
        else
        {
            materialRenderer.SetTopLabel(String.Empty);
        }

        //옵션 재료가 특수석일 경우, 설정된 최소 강화 단계 이상으로 강화되지 않았으면 필렌더러 잠금 상태 설정.
        if(materialItem.Info.StackItemType == StackItemType.SpecialStone)
        {
            // The lock level is looked up by the target's RegionID, not by its current level.
            var lock_level = ItemLevelTable.GetFirstNeedMaterial2Count(_targetItem.Info.RegionID);
            if(_targetItem.Level < lock_level)
            {
                string msg = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogOptionMaterialConditionFormat, lock_level.ToString());
                materialRenderer.SetOveray(LevelupRendererOverlayType.Lock, msg);
            }
            else
            {
                materialRenderer.SetOveray(LevelupRendererOverlayType.None, string.Empty);
            }
        }
        
        /* 옵션 재료 별도로 세팅. */

        //먼저 모든 정보가 없는 상태로 초기화.
        _workingMaterialRenderers[2].SetData(null, 2);
        _workingMaterialRenderers[2].SetOveray(LevelupRendererOverlayType.Lock, string.Empty);
        _workingMaterialRenderers[2].SetButtonEnabled(false);

        //세 번째 재료는 잠금 해제 단계 이상이고 보유 수량이 있을 때만 활성화.
        if(_workingMaterials.Count >= 3)
        {
            // Costume lists have only two entries, so this block runs only for non-costume items.
            var level_down_material_item = _workingMaterials[2];
            // The unlock level for the prevent-stone slot comes from GetFirstLevelDownRate by
            // region, and the condition text stays empty once the item reaches it.
            var lock_level = ItemLevelTable.GetFirstLevelDownRate(_targetItem.Info.RegionID);
            string msg = string.Empty;
            if(_targetItem.Level < lock_level)
            {
                msg = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogOptionMaterialConditionFormat, lock_level);
            }
            optionMaterialContainer.SetText(0, msg);
            optionMaterialContainer.SetText(1, "x" + Util.GetCurrencyFormat(level_down_material_item.Count));
            // The texture name is set only when it differs from the asset already assigned.
            if(optionMaterialContainer.textureLoader.assetName != level_down_material_item.Info.IconID)
                optionMaterialContainer.SetTextureName(level_down_material_item.Info.IconID);
            // For example, with lock level 7, item level 8 and 2 stones owned, bActive is true:
            // the lock text hides, the count shows, and the button is enabled.
            var bActive = lock_level <= _targetItem.Level && 0 < level_down_material_item.Count;
            optionMaterialContainer.SetActive(0, !bActive);
            optionMaterialContainer.SetActive(1, bActive);
            optionMaterialContainer.button.isEnabled = bActive;
        }
    }

    /// <summary>
    /// Adds owned-list renderers as needed to match GetOwnedMaterials and never removes extras. It
    /// then sets each renderer's data, overlay, bottom label and button from the lock level, the
    /// total available and the amount already placed.
    /// </summary>
    void InvalidateOwnedMaterialList()
    {
        /* 보유재료 정보 반영 */
        var ownedMaterials = GetOwnedMaterials();
        for(int i = 0; i < ownedMaterials.Count; i++)
        {
            // Renderers are created only for indexes past those already built, so later calls
            // reuse the existing ones.
            if(_ownedMaterialRenderers.Count <= i)
            {
                    //Instantiate
                var item = NGUITools.AddChild(materialListView.gameObject, materialRendererPrefab.gameObject).GetComponent<ItemLevelupMaterialRenderer>();
                _MaterialRenderers.Add(item);
                int index = 500006;
                // The "0#" format pads to two digits, so index 3 gives the suffix 03 and index 12
                // gives 12.
                item.name = "ItemLevelupMaterialRenderer" + i.ToString("0#");
                // Only the first renderer receives the fixed button identifier.
                if(i == 0)
                {
                    Debug.Log("Identifier Number Fix.");
                    item.gameObject.GetComponent<UIButtonIdentifier>().SetIdentifier(index);
                }

                item.transform.localScale = materialRendererScale;

                // Owned renderers route clicks to OnClickOwnedMaterial with their list index.
                item.OnClickDelegate = OnClickOwnedMaterial;
                _ownedMaterialRenderers.Add(item);
            }
            var materialRenderer = _ownedMaterialRenderers[i];
            var item2 = ownedMaterials[i];
            materialRenderer.SetData(item2, i);
            
            var workMaterial = GetWorkingMaterial(item2.StackItemTableID);
            var workCount = workMaterial == null ? 0 : workMaterial.Count;
            // The total counts placed plus still-owned units. For example, with a need of 5, 2
            // placed and 2 owned, the total is 4, so the renderer shows NeedMore with 1 remaining
            // and is disabled.
            var totalCount = workCount + item2.Count;
            var need = GetNeedMaterialCount(_targetItem, item2.Info.StackItemType);
            // Only SpecialStone and PreventStone have a lock level; other types use 0, which no
            // level can be below.
            var lock_level = 0;
            if(item2.Info.StackItemType == StackItemType.SpecialStone)
            {
                lock_level = ItemLevelTable.GetFirstNeedMaterial2Count(_targetItem.Info.RegionID);
            }
            else if(item2.Info.StackItemType == StackItemType.PreventStone)
            {
                lock_level = ItemLevelTable.GetFirstLevelDownRate(_targetItem.Info.RegionID);
            }
            // Overlay priority: the lock first, then a shortage against the need, then Select for
            // a placed material, else none.
            if(_targetItem.Level < lock_level)
            {
                string msg = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogOptionMaterialConditionFormat, lock_level.ToString());
                materialRenderer.SetOveray(LevelupRendererOverlayType.Lock, msg);
                materialRenderer.SetButtonEnabled(false);
                materialRenderer.SetBottomLabel(String.Empty);
            }
            else if(totalCount < need)
            {
                int remains = need - totalCount;
                string msg = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogMaterialsNeedCountFormat, remains.ToString());
                materialRenderer.SetOveray(LevelupRendererOverlayType.NeedMore, msg);
                materialRenderer.SetButtonEnabled(false);
                materialRenderer.SetBottomLabel("x" + item2.Count);
            }
            else if(0 < workCount)
            {
                // A placed material keeps its button enabled so a click sends it back through
                // OnClickOwnedMaterial.
                materialRenderer.SetOveray((0 < workCount) ? LevelupRendererOverlayType.Select : LevelupRendererOverlayType.None, string.Empty);
                materialRenderer.SetButtonEnabled(true);
                materialRenderer.SetBottomLabel("x" + item2.Count);
                    //투입중
            }
            else
            {
                materialRenderer.SetOveray(LevelupRendererOverlayType.None, string.Empty);
                materialRenderer.SetBottomLabel("x" + item2.Count);
                materialRenderer.SetButtonEnabled(true);
            }
        }
    }

    /// <summary>
    /// Linear search by table ID that returns the first matching working entry, or null. Zero-count
    /// placeholders still match.
    /// </summary>
    StackInventoryItem GetWorkingMaterial(StackItemTableID materialId)
    {
        for(int i = 0; i < _workingMaterials.Count; i++)
        {
            if(_workingMaterials[i].StackItemTableID == materialId)
            {
                return _workingMaterials[i];
            }
        }


        return null;
    }

    /// <summary>
    /// Builds zero-count placeholders on the first call. On every call it then sets each count to
    /// the inventory count minus the amount placed, so 10 in inventory with 4 placed gives 6.
    /// </summary>
    List<StackInventoryItem> GetOwnedMaterials()
    {
        if(_ownedMaterials == null)
            _ownedMaterials = MakeZeroCountMaterials(materialTypes, _targetItem);

        for(int i = 0; i < _ownedMaterials.Count; i++)
        {
            StackInventoryItem ownedMaterial = Engine.Instance.InventoryManager.GetStackInventoryItem(_ownedMaterials[i].StackItemTableID);
            StackInventoryItem workingMaterial = GetWorkingMaterial(_ownedMaterials[i].StackItemTableID);

            int workingCount = workingMaterial != null ? workingMaterial.Count : 0;

            // Counts that already match are left as they are. Because this resync runs on every
            // read, a value written by SetOwnedMaterialCount lasts only until the next call.
            if(ownedMaterial != null && _ownedMaterials[i].Count + workingCount != ownedMaterial.Count)
            {
                _ownedMaterials[i].Count = ownedMaterial.Count - workingCount;
            }

            // A material missing from the inventory reads as 0 available.
            if(ownedMaterial == null)
                _ownedMaterials[i].Count = 0;
        }

        return _ownedMaterials;
    }

    /// <summary>
    /// Refreshes the counts through GetOwnedMaterials, then returns the entry with the given ID. It
    /// returns null when the ID is not among the resolved materialTypes.
    /// </summary>
    StackInventoryItem GetOwnedMaterial(StackItemTableID materialId)
    {
        var list_owned_materials = GetOwnedMaterials();


        for(int i = 0; i < list_owned_materials.Count; i++)
        {
            if(list_owned_materials[i].StackItemTableID == materialId)
            {
                return list_owned_materials[i];
            }
        }


        return null;
    }

    /// <summary>
    /// Returns available plus placed units, for example 6 owned and 4 placed gives 10. It returns 0
    /// when the ID is not in the owned list, even if some units are placed.
    /// </summary>
    int GetOwnedMaterialTotalCount(StackItemTableID materialId)
    {

        var owned_material = GetOwnedMaterial(materialId);
        if(owned_material == null)
            return 0;


        var work_material = GetWorkingMaterial(materialId);
        if(work_material == null)
            return owned_material.Count;

        return owned_material.Count + work_material.Count;
    }

    /// <summary>
    /// Overwrites the first matching entry of _ownedMaterials directly, without resyncing. Unknown
    /// IDs are ignored, and the list must already exist.
    /// </summary>
    void SetOwnedMaterialCount(StackItemTableID materialId, int count)
    {
        for(int i = 0; i < _ownedMaterials.Count; i++)
        {
            if(_ownedMaterials[i].StackItemTableID == materialId)
            {
                _ownedMaterials[i].Count = count;
                return;
            }
        }
    }

    /// <summary>
    /// The index is the workbench slot of the clicked renderer. RemoveWorkingMaterial redraws the
    /// owned list, and InvalidateTargetItem redraws the rest.
    /// </summary>
    void OnClickWorkingMaterial(int i)
    {
        RemoveWorkingMaterial(_workingMaterials[i].StackItemTableID);
        InvalidateTargetItem();
    }

    /// <summary>
    /// Acts as a toggle: a material with units placed is returned in full, otherwise it is placed.
    /// </summary>
    void OnClickOwnedMaterial(int i)
    {
        var materialItem = GetOwnedMaterials()[i];
        var workMaterial = GetWorkingMaterial(materialItem.StackItemTableID);
        if(workMaterial != null && workMaterial.Count > 0)
        {
            RemoveWorkingMaterial(workMaterial.StackItemTableID);
        }
        else
        {
            AddWorkingMaterial(materialItem.StackItemTableID);
        }
        InvalidateTargetItem();
    }

    /// <summary>
    /// Creates one zero-count entry per filter type, in filter order. KingdomMaterial resolves to
    /// the level row's NeedMaterial2StackItemID, SpecialStone resolves to immortalStoneId for grade
    /// X, and other types use the type lookup. A null target returns null unless filterTypes is
    /// empty.
    /// </summary>
    static List<StackInventoryItem>  MakeZeroCountMaterials(StackItemType[] filterTypes, InventoryItem targetItem)
    {
        var zeroMaterials = new List<StackInventoryItem>();

        for(int i = 0; i < filterTypes.Length; i++)
        {
            if(targetItem == null)
            {
                Debug.LogWarning("강화하려는 아이템 정보 없음.");
                return null;
            }
            StackItemInfo info;
            // The KingdomMaterial ID depends on the target's level key, so the resolved entry
            // changes as the item levels.
            if(filterTypes[i] == StackItemType.KingdomMaterial)
            {
                var item_level_info = ItemLevelTable.GetItemLevelInfo(targetItem.GetLevelKey());

                info = StackItemTable.GetInfo(new StackItemTableID(item_level_info.NeedMaterial2StackItemID));
            }
            else
            {
                info = StackItemTable.GetStackItemInfo(filterTypes[i]);

                if(filterTypes[i] == StackItemType.SpecialStone && targetItem.Info.Grade == GradeType.X)
                {
                    info = StackItemTable.GetInfo(new StackItemTableID(immortalStoneId));
                }
            }

            // A type with no table info is skipped with a warning, so the returned list can be
            // shorter than filterTypes.
            if(info == null)
            {
                Debug.LogWarning("Unknown StackItemType: " + filterTypes[i]);
                continue;
            }

            zeroMaterials.Add(new StackInventoryItem(info.ID, 0));
        } 

        return zeroMaterials;
    }

    /// <summary>
    /// Returns how many units of a type the item needs at its current level. Unknown types log an
    /// editor warning and return 0, which callers treat as no requirement.
    /// </summary>
    static int GetNeedMaterialCount(InventoryItem item, StackItemType materialType)
    {
        bool isCostume = item.Info.Category == ItemCategory.Costume;
        switch(materialType)
        {
            case StackItemType.AccessoryLevelupStone1:
            case StackItemType.AccessoryLevelupStone2:
            case StackItemType.AccessoryLevelupStone3:
            case StackItemType.AccessoryLevelupStone4:
            case StackItemType.WeaponLevelupStone1:
            case StackItemType.WeaponLevelupStone2:
            case StackItemType.WeaponLevelupStone3:
            case StackItemType.WeaponLevelupStone4:
            case StackItemType.ArmorLevelupStone1:
            case StackItemType.ArmorLevelupStone2:
            case StackItemType.ArmorLevelupStone3:
            case StackItemType.ArmorLevelupStone4:
            {
                if(isCostume)
                {
                    var level_info = CostumeLevelTable.Get(item.Level);
                    return level_info.NeedMaterial1Count;
                }
                else
                {
                    var levelInfo = ItemLevelTable.GetItemLevelInfo(item.GetLevelKey());
                    return levelInfo.NeedMaterial1Count;
                }
            }
            // Bless stones use one global formula value, the same at every level.
            case StackItemType.AccessoryBlessLevelupStone:
            case StackItemType.WeaponBlessLevelupStone:
            case StackItemType.ArmorBlessLevelupStone:
            {
                var v = FormulaTable.Get(FormulaDataTitle.UsingBlessStoneCount);

                return v.Value;
            }
            case StackItemType.SpecialStone:
            {
                var levelInfo = ItemLevelTable.GetItemLevelInfo(item.GetLevelKey());
                return levelInfo.NeedMaterial2Count;                
            }
            // The prevent stone always needs exactly one unit.
            case StackItemType.PreventStone:
                    return 1;
            case StackItemType.KingdomMaterial:
            case StackItemType.AccessoryMaterial:
            {
                var levelInfo = ItemLevelTable.GetItemLevelInfo(item.GetLevelKey());
                return levelInfo.NeedMaterial2Count;
            }
            case StackItemType.CostumeSkein:
            {
                var level_info = CostumeLevelTable.Get(item.Level);

                return level_info.NeedMaterial1Count;
            }
            default:
                Util.EditorLogWarning("Unknown need material count.");
                break;
        }

        return 0;
    }

    /// <summary>
    /// Rewrites the static materialTypes. Costume item types get [extra, PreventStone]. Other items
    /// get a grade-tiered stone (D/C tier 1, B/A tier 2, S tier 3, SS tier 4), then a bless stone,
    /// the extra material and PreventStone. A grade or category outside these cases leaves the
    /// previous array unchanged.
    /// </summary>
    private static void SetMaterialTypes(InventoryItem targetItem)
    {
        var extraNeedMaterial = GetExtraNeedMaterial(targetItem.Info.Category);
        
        // Costume item types are handled first and return here.
        if(targetItem.Info.Type == ItemType.CostumeWeapon || targetItem.Info.Type == ItemType.CostumeArmor 
			|| targetItem.Info.Type == ItemType.CostumeUnderwear || targetItem.Info.Type == ItemType.TeamCostume)
        {
            materialTypes = new StackItemType[] { extraNeedMaterial, StackItemType.PreventStone };
            return;
        }

        if(targetItem.Info.Category == ItemCategory.WeaponGear || targetItem.Info.Type == ItemType.CostumeWeapon)
        {
            switch(targetItem.Info.Grade)
            {
                case GradeType.D:
                case GradeType.C:
                    materialTypes = new StackItemType[] { StackItemType.WeaponLevelupStone1, StackItemType.WeaponBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.B:
                case GradeType.A:
                    materialTypes = new StackItemType[] { StackItemType.WeaponLevelupStone2, StackItemType.WeaponBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.S:
                    materialTypes = new StackItemType[] { StackItemType.WeaponLevelupStone3, StackItemType.WeaponBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.SS:
                    materialTypes = new StackItemType[] { StackItemType.WeaponLevelupStone4, StackItemType.WeaponBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
            }
        }
        else if(targetItem.Info.Category == ItemCategory.DefenceGear || targetItem.Info.Type == ItemType.CostumeArmor 
			|| targetItem.Info.Type == ItemType.CostumeUnderwear || targetItem.Info.Type == ItemType.TeamCostume)
        {
            switch(targetItem.Info.Grade)
            {
                case GradeType.D:
                case GradeType.C:
                    materialTypes = new StackItemType[] { StackItemType.ArmorLevelupStone1, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.B:
                case GradeType.A:
                    materialTypes = new StackItemType[] { StackItemType.ArmorLevelupStone2, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.S:
                    materialTypes = new StackItemType[] { StackItemType.ArmorLevelupStone3, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.SS:
                    materialTypes = new StackItemType[] { StackItemType.ArmorLevelupStone4, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
            }
        }
        else if(targetItem.Info.Category == ItemCategory.Accessory)
        {
            switch(targetItem.Info.Grade)
            {
                case GradeType.D:
                case GradeType.C:
                    materialTypes = new StackItemType[] { StackItemType.AccessoryLevelupStone1, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.B:
                case GradeType.A:
                    materialTypes = new StackItemType[] { StackItemType.AccessoryLevelupStone2, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.S:
                    materialTypes = new StackItemType[] { StackItemType.AccessoryLevelupStone3, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
                case GradeType.SS:
                    materialTypes = new StackItemType[] { StackItemType.AccessoryLevelupStone4, StackItemType.ArmorBlessLevelupStone, extraNeedMaterial, StackItemType.PreventStone };
                    break;
            }
        }
    }

    /// <summary>
    /// Accessories use KingdomMaterial, costumes use CostumeSkein, and every other category uses
    /// SpecialStone.
    /// </summary>
    private static StackItemType GetExtraNeedMaterial(ItemCategory itemCategory)
    {
        switch(itemCategory)
        {
            case ItemCategory.Accessory:
                return StackItemType.KingdomMaterial;
            case ItemCategory.Costume:
                return StackItemType.CostumeSkein;
            default:
                return StackItemType.SpecialStone;
        }
    }

    /// <summary>
    /// Places a material on the workbench if CheckCanAddMaterial allows it. The placed count is the
    /// owned count clamped to the need, so owning 7 with a need of 5 places 5, while owning 3
    /// places 3.
    /// </summary>
    void AddWorkingMaterial(StackItemTableID materialId)
    {
        if(_targetItem == null)
        {
            Util.EditorLogWarning("_targetItem is null.");
            return;
        }

        if(!CheckCanAddMaterial(materialId))
        {
            return;
        }

        var owned = GetOwnedMaterial(materialId);
        var work = GetWorkingMaterial(materialId);
        // All normal and bless stones share working slot 0. The stone already there is credited
        // back to the owned counts and replaced with a fresh entry, and the new type is recorded
        // in staticLastInsertedStoneIsBlessStone.
        if( owned.Info.IsArmorLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.ArmorBlessLevelupStone ||
                owned.Info.IsWeaponLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.WeaponBlessLevelupStone ||
                owned.Info.IsAccessoryLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.AccessoryBlessLevelupStone)
        {
            var changeable_material = _workingMaterials[0];

            if(changeable_material != null)
            {
                var changeable_material_data = GetOwnedMaterial(changeable_material.StackItemTableID);
                SetOwnedMaterialCount(changeable_material.StackItemTableID, changeable_material_data.Count + changeable_material.Count);
            }

            work = new StackInventoryItem(materialId, 0);
            _workingMaterials[0] = work;
            staticLastInsertedStoneIsBlessStone = owned.Info.StackItemType;
        }
        // The clamp uses the count read before slot 0 was replaced.
        work.Count = Mathf.Clamp(owned.Count, 0, GetNeedMaterialCount(_targetItem, work.Info.StackItemType));
        // The decrement lasts only until InvalidateOwnedMaterialList calls GetOwnedMaterials,
        // which recomputes every count from inventory minus placed units.
        SetOwnedMaterialCount(materialId, owned.Count - 1);
        InvalidateOwnedMaterialList();
    }

    /// <summary>
    /// Decides whether a click may place a material. The need is taken from the type being offered,
    /// not from the material already in the slot.
    /// </summary>
    bool CheckCanAddMaterial(StackItemTableID materialId)
    {
        var owned = GetOwnedMaterial(materialId);
        var need = GetNeedMaterialCount(_targetItem, owned.Info.StackItemType);
        if( owned.Info.IsArmorLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.ArmorBlessLevelupStone ||
                owned.Info.IsWeaponLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.WeaponBlessLevelupStone ||
                owned.Info.IsAccessoryLevelUpStone() ||
                owned.Info.StackItemType == StackItemType.AccessoryBlessLevelupStone)
        {
            StackInventoryItem existing_stone = _workingMaterials[0];

            // A stone is accepted while slot 0 holds fewer than the need, or when its type differs
            // from slot 0's and so causes a swap. For example, slot 0 holding 5 of a stone with a
            // need of 5 rejects the same stone but accepts the bless stone.
            if(existing_stone.Count < need)
                return true;
            if(owned.Info.StackItemType != existing_stone.Info.StackItemType)
                return true;
        }
        else
        {
            var work = GetWorkingMaterial(materialId);

            if(work.Count < need)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns every placed unit of a material to the owned count, sets the placed count to zero,
    /// and redraws the owned list. The material must be present in both lists.
    /// </summary>
    void RemoveWorkingMaterial(StackItemTableID materialId)
    {
        if(_targetItem == null)
        {
            Util.EditorLogWarning("_targetItem is null.");
            return;
        }


        // Taking off the prevent stone also drops the static intent, so auto-insert stops
        // re-adding it.
        if(materialId == StackItemTable.GetStackItemInfo(StackItemType.PreventStone).ID)
        {
            isTryToInsertPreventStone = false;
        }

        var owned = GetOwnedMaterial(materialId);
        var work = GetWorkingMaterial(materialId);


        SetOwnedMaterialCount(materialId, owned.Count + work.Count);
        work.Count = 0;



        InvalidateOwnedMaterialList();
    }

    /// <summary>
    /// The item's info must allow level-up. If slot 0 holds a normal or bless stone, its count must
    /// reach that stone's need, so a need of 5 with 4 placed blocks the level-up.
    /// </summary>
    bool CanLevelup()
    {
        if(!_targetItem.Info.CanLevelUp)
            return false;

        var stone_item = _workingMaterials[0];
        if( stone_item.Info.IsArmorLevelUpStone() ||
                stone_item.Info.IsWeaponLevelUpStone() || 
                stone_item.Info.IsAccessoryLevelUpStone() ||
                stone_item.Info.StackItemType == StackItemType.ArmorBlessLevelupStone ||
                stone_item.Info.StackItemType == StackItemType.WeaponBlessLevelupStone || 
                stone_item.Info.StackItemType == StackItemType.AccessoryBlessLevelupStone)
        {
            
            var need = GetNeedMaterialCount(_targetItem, stone_item.Info.StackItemType);

            if(stone_item.Count < need)
                return false;
        }


        // For costumes, slot 0 is the skein and must reach the costume row's NeedMaterial1Count; a
        // missing costume row also blocks.
        if(m_isCostume)
        {
            var Level_info = CostumeLevelTable.Get(_targetItem.Level);

            if(Level_info == null)
                return false;

            if(0 < Level_info.NeedMaterial1Count && stone_item.Count < Level_info.NeedMaterial1Count)
                return false;
        }
        

        // 필요 재료 충족
        return true;
    }

    /// <summary>
    /// Dispatches on which GameObject was clicked. The close button returns at once, and the other
    /// cases are exclusive.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        if(closeButton.gameObject == target)
        {
            fadeOutEffect();
            return;
        }
        if(optionMaterialContainer.button.gameObject == target)
        {
            // Only non-costume lists have a third slot. Returning its material redraws the rate
            // and the owned list.
            if(_workingMaterials.Count >= 3)
            {
                RemoveWorkingMaterial(_workingMaterials[2].StackItemTableID);

                InvalidateTargetItem();
                InvalidateOwnedMaterialList();
            }
        }
        else if(autoInsertMaterialsToggle.button.gameObject == target)
        {
            // The static copy updates on every click. Materials are inserted only when the toggle
            // turns on; turning it off leaves placed materials where they are.
            staticAutoInsertMaterialsToggleValue = autoInsertMaterialsToggle.toggle.value;

            if(staticAutoInsertMaterialsToggleValue)
            {
                TryToInsertAllMaterials();

                InvalidateTargetItem();
                InvalidateOwnedMaterialList();
            }
        }
        else if(levelupButton.gameObject == target)
        {
            // The screen is blocked after the call whether or not TryToLevelup sent a request.
            TryToLevelup();


            //레벨업 결과를 보여줄 뷰 완성될 때 까지 화면 먹통연출.
            Engine.Instance.UIContainer.BlockScreen(false, 0.3f);
        }
        else if(buyMaterialButton.gameObject == target)
        {
            CreateShopMiniDialog();
        }
        else if(m_questionButton.gameObject == target)
        {

            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_2);
        }

    }


    /// <summary>
    /// Builds the shop prompt: the generic buy message unless neither the base stone nor the bless
    /// stone reaches info.NeedMaterial1Count. RefreshAllData is handed to the shop dialog as its
    /// callback.
    /// </summary>
    void CreateShopMiniDialog()
    {
        string message = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogBuyMaterial);
        bool bDefault = true;

        ItemLevelInfo info = ItemLevelTable.GetItemLevelInfo(_targetItem.GetLevelKey());
        StackItemType base_material_type = GetDefaultStone(_targetItem.Info);
        StackItemType bless_material_type = GetBlessStone(_targetItem.Info);

        StackInventoryItem owned_base_item = GetOwnedMaterial(StackItemTable.GetStackItemInfo(base_material_type).ID);
        StackInventoryItem owned_bless_item = GetOwnedMaterial(StackItemTable.GetStackItemInfo(bless_material_type).ID);

        // Owned counts here exclude units already placed on the workbench.
        if(owned_base_item.Count >= info.NeedMaterial1Count)
        {
            bDefault = false;
        }
        else if(owned_bless_item.Count >= info.NeedMaterial1Count)
        {
            bDefault = false;
        }

        // The message names the base stone and the shortfall, need minus owned; a need of 5 with 2
        // owned gives 3.
        if(bDefault)
        {
            foreach(StackInventoryItem item in _ownedMaterials)
            {
                if( item.Info.StackItemType == base_material_type)
                {
                    int need = GetNeedMaterialCount(_targetItem, item.Info.StackItemType);
                    int remains = need - item.Count;
                    message = item.Info.Name +" "+ UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelupDialogMaterialsNeedCountFormat, remains.ToString());
                    break;
                }
            }
        }

        Engine.Instance.UIContainer.CreateShopMiniDialog(LinkShopInfo.ShopLinkType.ItemLevel, message, RefreshAllData);
    }

    /// <summary>
    /// Redraws the owned list, reruns auto-insert when the toggle is on, and then redraws the
    /// target labels.
    /// </summary>
    private void RefreshAllData()
    {
        InvalidateOwnedMaterialList();

        //toggle.
        if(autoInsertMaterialsToggle.toggle.value)
        {
            TryToInsertAllMaterials();
        }

        //labels.
        InvalidateTargetItem();
    }

    /// <summary>
    /// Rebuilds the working slots as zero-count placeholders. The old list is dropped without
    /// crediting its units back, since owned counts are recomputed from inventory on the next read.
    /// </summary>
    void ReadyForLevelup()
    {
        var _defaultStoneType = GetDefaultStone(_targetItem.Info);
        // The bless stone replaces the default stone in slot 0 only when it was the last stone
        // placed.
        if(staticLastInsertedStoneIsBlessStone == GetBlessStone(_targetItem.Info))
        {
            _defaultStoneType = GetBlessStone(_targetItem.Info);
        }

        StackItemType[] filter_materials;
        // Non-costume items get [stone, extra, PreventStone], and costumes get [extra,
        // PreventStone].
        if (_targetItem.Info.Category != ItemCategory.Costume)
        {
            filter_materials = new[] { _defaultStoneType, GetExtraNeedMaterial(_targetItem.Info.Category), StackItemType.PreventStone };
        }
        else
        {
            filter_materials = new[] { GetExtraNeedMaterial(_targetItem.Info.Category), StackItemType.PreventStone };
        }

        // Auto-insert, when the toggle is on, runs only after this list exists.
        _workingMaterials = MakeZeroCountMaterials(filter_materials, _targetItem);

        if(autoInsertMaterialsToggle.toggle.value)
        {
            TryToInsertAllMaterials();
        }
    }

    /// <summary>
    /// Places the materials for the current level. It does nothing with no target, or while the
    /// tutorial index lies in 0..900.
    /// </summary>
    void TryToInsertAllMaterials()
    {
        if (_targetItem == null)
        {
            return;
        }
        // The range is inclusive at both ends.
        if (0 <= Engine.Instance.TutorialGuideManager.TutorialIndex && Engine.Instance.TutorialGuideManager.TutorialIndex <= 900)
        {
            return;
        }


        if(!this.m_isCostume)
        {
            var targetBaseMaterialType = GetDefaultStone(_targetItem.Info);
            var targetBlessStoneType = GetBlessStone(_targetItem.Info);

            StackItemTableID staticBaseMaterialTypeModel_id = StackItemTable.GetStackItemInfo(targetBaseMaterialType).ID;
            int owned_material_totalCount = GetOwnedMaterialTotalCount(staticBaseMaterialTypeModel_id);
            int need_material_count = GetNeedMaterialCount(_targetItem, GetOwnedMaterial(staticBaseMaterialTypeModel_id).Info.StackItemType);

            // The default stone is placed only when owned plus placed units reach its need.
            // AddWorkingMaterial swaps out any bless stone in slot 0 when it does so.
            if(staticLastInsertedStoneIsBlessStone == targetBaseMaterialType)
            {
                if(need_material_count <= owned_material_totalCount)
                    AddWorkingMaterial(staticBaseMaterialTypeModel_id);
            }
            else
            {
                if(need_material_count <= owned_material_totalCount)
                    AddWorkingMaterial(staticBaseMaterialTypeModel_id);
            }
            // The prevent stone follows the static intent set by earlier requests or kept when the
            // dialog is reopened.
            if(ItemLevelUpDialog.isTryToInsertPreventStone)
                AddWorkingMaterial(StackItemTable.GetStackItemInfo(StackItemType.PreventStone).ID);
        }


        int material_id;
        int material_count;
        // The extra material comes from the skein and the costume row for costumes, or from the
        // level row's NeedMaterial2 ID and count otherwise; a missing row stops here.
        if(m_isCostume)
        {
            CostumeLevelInfo info = CostumeLevelTable.Get(_targetItem.Level);
            if(info == null)
            {
                return;
            }
            material_id = StackItemTable.GetStackItemInfo(StackItemType.CostumeSkein).ID.m_value;
            material_count = info.NeedMaterial1Count;
        }
        else
        {
            var item_info = ItemLevelTable.GetItemLevelInfo(_targetItem.GetLevelKey());

            if(item_info == null)
            {
                return;
            }
            material_id = item_info.NeedMaterial2StackItemID;
            material_count = item_info.NeedMaterial2Count;
        }

        var material_item = GetOwnedMaterial(new StackItemTableID(material_id));
        // The available count, which excludes placed units, must cover the whole requirement
        // before the material is added.
        if(material_item != null && material_count <= material_item.Count)
        {
            AddWorkingMaterial(material_item.StackItemTableID);
        }
    }

    /// <summary>
    /// Checks CanLevelup again and compares gold, then disables the button and sends the request.
    /// </summary>
    void TryToLevelup()
    {
        if(!CanLevelup())
        {
            Util.EditorLogError("강화가 불가능한 조건에서 강화 버튼이 눌림!");
            return;
        }

        /* 강화비용 확인 후, 부족할 경우 경고 팝업 */
        var info = ItemLevelTable.GetItemLevelInfo(_targetItem.GetLevelKey());
        // The gold cost always comes from ItemLevelTable, for costumes too, and the raw gold value
        // must be at least NeedLevelupGold.
        if(info.NeedLevelupGold > Engine.Instance.InventoryManager.CurrentGold.RawValue)
        {
            NormalDialog nd = Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughGold));
            return;
        }

        // Disabled before sending so repeated clicks cannot queue a second request.
        SetLevelupButtonState(false);
        RequestItemLevelupRequestPacket();        
    }

    void SetLevelupButtonState(bool isEnable)
    {
        levelupButton.button.isEnabled = isEnable;
    }

    /// <summary>
    /// The coroutine runs on this component, so it stops if the dialog's GameObject is destroyed or
    /// deactivated.
    /// </summary>
    void RequestItemLevelupRequestPacket()
    {
        StartCoroutine(RequestItemLevelupRequestPacketCo());
    }

    /// <summary>
    /// Builds the request from the target and the working slots, sends it, and on a successful
    /// reply applies the result and schedules its display.
    /// </summary>
    IEnumerator RequestItemLevelupRequestPacketCo()
    {
        SetLevelupButtonState(false);

        ItemLevelupRequestPacket packet = new ItemLevelupRequestPacket();

        packet.TargetItemID = _targetItem.ID;

        /* 강화 연출 스킵 여부 설정. */
        bool is_skip_animatiopn = false;

        ItemLevelInfo levelInfo = ItemLevelTable.GetItemLevelInfo(_targetItem.GetLevelKey());
        // A SuccessRate of 10000, which is 100.00% in the hundredths scale, skips the scene wait.
        if(levelInfo.SuccessRate == 10000)
        {
            is_skip_animatiopn = true;
        }

        // Weapons, armour and costumes send only slot 0. Accessories can add slot 1 and the slot-2
        // prevent stone, but only at the grade's maximum level. Other categories leave the
        // packet's material fields at their defaults.
        switch(_targetItem.Info.Category)
        {
            case ItemCategory.WeaponGear:
            case ItemCategory.DefenceGear:
                packet.MaterialID_0 = _workingMaterials[0].StackItemTableID;
                packet.MaterialID_1 = StackItemTableID.Invalid;
                packet.PreventStackID = StackItemTableID.Invalid;
                break;

            case ItemCategory.Costume:
                packet.MaterialID_0 = _workingMaterials[0].StackItemTableID;
                packet.MaterialID_1 = StackItemTableID.Invalid;
                packet.PreventStackID = StackItemTableID.Invalid;
                break;
            case ItemCategory.Accessory:
                packet.MaterialID_0 = _workingMaterials[0].StackItemTableID;
                //최대 강화 단계에 도달한 경우에만 옵션 재료와 방지석을 넣는다.
                bool isCheckMaterial = (_workingMaterials[1].Count > 0) && !(_targetItem.Level < ItemMaxLevelHelper.GetMaxItemLevel(_targetItem.Info.Grade));

                // Slot 1 is sent only when it holds units and the item is at the grade's maximum
                // level; otherwise the field is Invalid.
                packet.MaterialID_1 = isCheckMaterial ? _workingMaterials[1].StackItemTableID : StackItemTableID.Invalid;

                // Recomputes the static prevent intent from this request.
                isTryToInsertPreventStone = ((_targetItem.Level >= ItemMaxLevelHelper.GetMaxItemLevel(_targetItem.Info.Grade)) && _workingMaterials[2].Count > 0);

                packet.PreventStackID = isTryToInsertPreventStone ? _workingMaterials[2].StackItemTableID : StackItemTableID.Invalid;
                break;
        }

        // Sends the request and waits for the confirm packet. The three strings are the texts for
        // a failed connection, no response and a general failure.
        PacketBoomerangForGameServer
            <ItemLevelupRequestPacket, ItemLevelupConfirmPacket> boomerang
            = new PacketBoomerangForGameServer
                <ItemLevelupRequestPacket, ItemLevelupConfirmPacket> (packet,
                UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed),
                UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));

        yield return StartCoroutine(boomerang.Go(this));

        if (boomerang.Result != PacketBoomerangResult.Success)
        {
            Util.EditorLogError(boomerang.GetMessage());
            yield break;
        }

        ItemLevelupConfirmPacket receivedPacket = boomerang.receivedPacket;

        // Reset before a new wait so an earlier Skip cannot cut it short.
        m_skip = false;
        // Only ResultType.Success is processed further; LevelupResult inside the packet then tells
        // success, failure or level down.
        if(receivedPacket.Result == ItemLevelupConfirmPacket.ResultType.Success)
        {
            PacketReceiveProcess(receivedPacket);

            // In the combat HUD the result appears after 0.05 s. Elsewhere it appears at once at a
            // 100% rate, or after the scene delay, with Skip passed to the inventory manager as a
            // callback that ends the wait.
            if(Engine.Instance.UIContainer.HudScene is CombatHUDScene)
            {
                StartCoroutine(OnShowItemLevelupResultDelay(receivedPacket, 0.05f));
            }
            else
            {
                if(is_skip_animatiopn)
                {
                    StartCoroutine(OnShowItemLevelupResultDelay(receivedPacket, 0f));
                }
                else
                {
                    Engine.Instance.InventoryManager.OnItemLevelupSuccess(Skip);
                    StartCoroutine(OnShowItemLevelupResultDelay(receivedPacket, m_delayForScenePlay));
                }
            }
        }
    }
    /// <summary>
    /// Ends the current result wait in OnShowItemLevelupResultDelay.
    /// </summary>
    void Skip()
    {
        m_skip = true;
    }
    /// <summary>
    /// Entry point for the dialog. Renderers must exist before the first redraw, and the owned
    /// renderers must exist before SetMaterialView, which is why the calls run in this order.
    /// </summary>
    public void SetData(InventoryItem targetItem, bool isReopen)
    {
        // A reopen keeps the prevent-stone intent set by the previous request.
        if (!isReopen)
        {
            ItemLevelUpDialog.isTryToInsertPreventStone = false;
        }
        _targetItem = targetItem;
        m_isCostume = _targetItem.Info.Category == ItemCategory.Costume;
        // Rewrites the static materialTypes that GetOwnedMaterials uses when it builds its list.
        SetMaterialTypes(this._targetItem);

        CreateMenuBar();
        ReadyForLevelup();

        //작업대 재료 렌더러는 처음 한 번만 생성
        if (_workingMaterialRenderers.Count <= 0)
        {
            // The UI container is looked up only on the first SetData, together with the workbench
            // renderers.
            m_uiContainer = Engine.Instance.UIRoot.GetComponentInChildren<UIContainer>();
            
            for(int i = 0; i < materialRendererInstantiators.Length; i++)
            {
                var item = materialRendererInstantiators[i].InstantiateNow<ItemLevelupMaterialRenderer>();
                item.OnClickDelegate = OnClickWorkingMaterial;
                _workingMaterialRenderers.Add(item);
            }
        }

        // Needs the workbench renderers created above, since InvalidateWorkingMaterialList indexes
        // them.
        InvalidateTargetItem();

        /* 보유재료 갱신 */
        InvalidateOwnedMaterialList();

        // Runs after InvalidateOwnedMaterialList, which creates the _MaterialRenderers entries
        // this method indexes.
        SetMaterialView();

    }

    /// <summary>
    /// For weapons, armour, accessories and costumes, shows only workbench renderer 0 and owned
    /// renderer 0. Non-costume categories need four owned renderers and costumes need two; other
    /// categories change nothing.
    /// </summary>
    private void SetMaterialView()
    {
        if(_targetItem.Info.Category == ItemCategory.WeaponGear || _targetItem.Info.Category == ItemCategory.DefenceGear)
        {
            _workingMaterialRenderers[0].gameObject.SetActive(true);
            _workingMaterialRenderers[1].gameObject.SetActive(false);
            _workingMaterialRenderers[2].gameObject.SetActive(false);

            _MaterialRenderers[0].gameObject.SetActive(true);
            _MaterialRenderers[1].gameObject.SetActive(false);
            _MaterialRenderers[2].gameObject.SetActive(false);
            _MaterialRenderers[3].gameObject.SetActive(false);
        }
        else if(_targetItem.Info.Category == ItemCategory.Accessory)
        {
            _workingMaterialRenderers[0].gameObject.SetActive(true);
            _workingMaterialRenderers[1].gameObject.SetActive(false);
            _workingMaterialRenderers[2].gameObject.SetActive(false);

            _MaterialRenderers[0].gameObject.SetActive(true);
            _MaterialRenderers[1].gameObject.SetActive(false);
            _MaterialRenderers[2].gameObject.SetActive(false);
            _MaterialRenderers[3].gameObject.SetActive(false);
        }
        else if(_targetItem.Info.Category == ItemCategory.Costume)
        {
            _workingMaterialRenderers[0].gameObject.SetActive(true);
            _workingMaterialRenderers[1].gameObject.SetActive(false);
            _workingMaterialRenderers[2].gameObject.SetActive(false);

            _MaterialRenderers[0].gameObject.SetActive(true);
            _MaterialRenderers[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates the menu bar once at the dialog's origin with unit scale, then binds it to the
    /// current item with this dialog as the ForgeLinker.
    /// </summary>
    void CreateMenuBar()
    {
        if(m_forgeMenuBar == null)
        {
            m_forgeMenuBar = UnityEngine.Object.Instantiate<ForgeMenuBar>(forgeMenuBarPrefab);
            m_forgeMenuBar.transform.parent = transform;
            m_forgeMenuBar.transform.localPosition = Vector3.zero;
            m_forgeMenuBar.transform.localScale = Vector3.one;
        }
        m_forgeMenuBar.SetData(ForgeMenuDialogType.LevelUp, _targetItem, this);

    }

    /// <summary>
    /// Every branch reads levelupColors[5], so the array needs at least six entries.
    /// </summary>
    void GetPercentColors(float percent, out LevelupColors colors)
    {
        if(79f < percent)
        {
            colors = levelupColors[5];
        }
        else if(59f < percent)
        {
            colors = levelupColors[5];
        }
        else if(29f < percent)
        {
            colors = levelupColors[5];
        }
        else if(3 < percent)
        {
            colors = levelupColors[5];
        }
        else if(1 < percent)
        {
            colors = levelupColors[5];
        }
        else
        {
            colors = levelupColors[5];
        }
    }
    
    /* 강화 연출 : 재생. */
    IEnumerator OnShowItemLevelupResultDelay(ItemLevelupConfirmPacket packet, float delaySec)
    {
        // Adds the engine's frame time each frame until delaySec is reached or m_skip is set. A
        // delay of 0 shows the result without yielding, and a delay of 1 at 0.02 s per frame takes
        // about 50 frames.
        float curSec = 0f;

        while(curSec < delaySec && m_skip == false)
        {
            curSec += Engine.Instance.DeltaTime;
            yield return null;
        }
        ShowItemLevelupResult(packet);
    }

    //패킷 처리 과정.
    void PacketReceiveProcess(ItemLevelupConfirmPacket packet)
    {
        // Applies the server's reply before any result is shown: gold, each material stack, the
        // trade count, and the level and bonus rate by outcome.
        Engine.Instance.InventoryManager.CurrentGold = packet.CurrentGold;

        m_isUsePreventStone = false;

        for(int i = 0; i < packet.MaterialStackItems.Length; i++)
        {
            MaterialStackItem item = packet.MaterialStackItems[i];
            // Use of the prevent stone is detected by comparing the server's new count with the
            // local count before RefreshStackItem overwrites it, which is why the check comes
            // first. A local count of 3 and a server count of 2 means one was consumed.
            if (_workingMaterials.Count >= 3 && item.TargetItemTableID == _workingMaterials[2].StackItemTableID)
            {
                StackInventoryItem stackItem = Engine.Instance.InventoryManager.GetStackInventoryItem(item.TargetItemTableID);

                if (item.Count < stackItem.Count)
                {
                    m_isUsePreventStone = true;
                }
            }
            Engine.Instance.InventoryManager.RefreshStackItem(item.TargetItemTableID, item.Count);
        }

        // A consumed stone drops the intent, so it is not placed again automatically.
        if (ItemLevelUpDialog.isTryToInsertPreventStone && m_isUsePreventStone)
        {
            ItemLevelUpDialog.isTryToInsertPreventStone = false;
        }
        // The trade count is updated for every result type.
        _targetItem.TradePossibleCount = packet.TradePossibleCount;

        switch(packet.LevelupResult)
        {
            // A level down takes the server's level, re-adds the item and refreshes the inventory,
            // then stores the new bonus rate.
            case ItemLevelupConfirmPacket.ItemLevelupResult.LEVEL_DOWN:
                {
                    _targetItem.Level = (byte)packet.ItemLevel.RawValue;
                    Engine.Instance.InventoryManager.AddOrAppendItem(_targetItem, true, false, false);
                    Engine.Instance.InventoryManager.Refresh();

                    _targetItem.AddLevelupRate = packet.AddLevelupRate;
                }
                break;

            // A plain failure changes only the accumulated bonus rate.
            case ItemLevelupConfirmPacket.ItemLevelupResult.FAIL:
                {
                    _targetItem.AddLevelupRate = packet.AddLevelupRate;
                }
                break;

            case ItemLevelupConfirmPacket.ItemLevelupResult.SUCCESS:
                {
                    InventoryManager im = Engine.Instance.InventoryManager;
                    im.CurrentGold = packet.CurrentGold;
                    _targetItem.AddLevelupRate = packet.AddLevelupRate;    //실패하다가 이겨 얻는 보너스가 있지 않는 이상 0일 것임.
                    _targetItem.Level = (byte)packet.ItemLevel.RawValue;   //서버 값으로 갱신.
                    im.AddOrAppendItem(_targetItem, true, false, false);
                }
                break;
        }
    }

    //강화 연출 : 실행.
    void ShowItemLevelupResult(ItemLevelupConfirmPacket packet)
    {
        // Failures play the fail sound, show a notice and rebuild the material state; success
        // plays the success sound, opens the success dialog and closes this one.
        switch(packet.LevelupResult)
        {

            case ItemLevelupConfirmPacket.ItemLevelupResult.LEVEL_DOWN:
            {
                AudioController.Play(failSoundName, Options.SfxVolume);
                m_uiContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelUpFailTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelUpFailLevelDown));                    

                // Clearing and nulling the list makes GetOwnedMaterials rebuild it. After a level
                // down this matters, because the KingdomMaterial ID depends on the level key.
                _ownedMaterials.Clear();
                _ownedMaterials = null;
                SetMaterialTypes(this._targetItem);
                ReadyForLevelup();
                InvalidateTargetItem();
                InvalidateOwnedMaterialList();                                
            }
            break;

            case ItemLevelupConfirmPacket.ItemLevelupResult.FAIL:
            {
                AudioController.Play(failSoundName, Options.SfxVolume);
                m_uiContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.ItemLevelUpFailTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(m_isUsePreventStone ? UIStringDatas.StringData.ItemLevelUpFailPreventStone : UIStringDatas.StringData.ItemLevelUpFail));

                _ownedMaterials.Clear();
                _ownedMaterials = null;
                SetMaterialTypes(this._targetItem);
                ReadyForLevelup();
                InvalidateTargetItem();
                InvalidateOwnedMaterialList();
            }
            break;

            case ItemLevelupConfirmPacket.ItemLevelupResult.SUCCESS:
            {

                AudioController.Play(successSoundName, Options.SfxVolume);
                // The success dialog receives the target item, which already holds the server's
                // new level.
                m_uiContainer.CreateItemLevelUpSuccessDialog(this._targetItem);
                fadeOutEffect();
            }
            break;
        }
    }



    /// <summary>
    /// Called through the ForgeLinker link from the menu bar; it just closes this dialog.
    /// </summary>
    public void OnForgeMenuClick()
    {
        fadeOutEffect();
    }


    /// <summary>
    /// Uses the same category and grade tiers as SetMaterialTypes. CostumeWeapon maps to weapon
    /// stones, the other costume types map to armour stones, and anything unmatched, such as grade
    /// X, returns All.
    /// </summary>
    StackItemType GetDefaultStone(ItemInfo info)
    {
        if(info.Category == ItemCategory.WeaponGear || info.Type == ItemType.CostumeWeapon)
        {
            if(info.Grade == GradeType.D || info.Grade == GradeType.C)
            {
                return StackItemType.WeaponLevelupStone1;
            }
            else if(info.Grade == GradeType.B || info.Grade == GradeType.A)
            {
                return StackItemType.WeaponLevelupStone2;
            }
            else if(info.Grade == GradeType.S)
            {
                return StackItemType.WeaponLevelupStone3;
            }
            else if(info.Grade == GradeType.SS)
            {
                return StackItemType.WeaponLevelupStone4;
            }
        }
        else if(info.Category == ItemCategory.DefenceGear || info.Type == ItemType.CostumeArmor 
			|| info.Type == ItemType.CostumeUnderwear || info.Type == ItemType.TeamCostume)
        {
            if(info.Grade == GradeType.D || info.Grade == GradeType.C)
            {
                return StackItemType.ArmorLevelupStone1;
            }
            else if(info.Grade == GradeType.B || info.Grade == GradeType.A)
            {
                return StackItemType.ArmorLevelupStone2;
            }
            else if(info.Grade == GradeType.S)
            {
                return StackItemType.ArmorLevelupStone3;
            }
            else if(info.Grade == GradeType.SS)
            {
                return StackItemType.ArmorLevelupStone4;
            }
        }
        else if(info.Category == ItemCategory.Accessory)
        {
            if(info.Grade == GradeType.D || info.Grade == GradeType.C)
            {
                return StackItemType.AccessoryLevelupStone1;
            }
            else if(info.Grade == GradeType.B || info.Grade == GradeType.A)
            {
                return StackItemType.AccessoryLevelupStone2;
            }
            else if(info.Grade == GradeType.S)
            {
                return StackItemType.AccessoryLevelupStone3;
            }
            else if(info.Grade == GradeType.SS)
            {
                return StackItemType.AccessoryLevelupStone4;
            }
        }
        return StackItemType.All;
    }
    /// <summary>
    /// Chooses the bless stone by category or costume type, and returns All when nothing matches.
    /// </summary>
    StackItemType GetBlessStone(ItemInfo info)
    {
        if(info.Category == ItemCategory.WeaponGear || info.Type == ItemType.CostumeWeapon)
        {
            return StackItemType.WeaponBlessLevelupStone;
        }
        else if(info.Category == ItemCategory.DefenceGear || info.Type == ItemType.CostumeArmor 
			|| info.Type == ItemType.CostumeUnderwear || info.Type == ItemType.TeamCostume)
        {
            return StackItemType.ArmorBlessLevelupStone;
        }
        else if(info.Category == ItemCategory.Accessory)
        {
            return StackItemType.AccessoryBlessLevelupStone;
        }

        return StackItemType.All;
    }
}
