/*
 * Shows a newly received item behind an animation that reveals it in steps. SetData stores the
 * item, the retry action and the shop ID, sets up the buttons and the title, and places a renderer
 * that shows only the item's table info; the labels start as "?". The animation trigger drives the
 * rest. Its start event puts an effect on the renderer, and the first extra event puts an effect
 * on each option label. The second extra event fills the value, option and unique labels and
 * redraws the renderer with the full item, and the finish event destroys the label effects. The
 * handlers read m_itemRenderer and m_targetItem, so SetData has to run before the animation raises
 * them.
 */
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine.Option;
using Assets.Script.Engine;

public class RewardImmortalItemDialog : DialogComponent
{
    public InventoryRenderer inventoryRendererPrefab;
    public UIAnimationEventTrigger animationEventTrigger;

    public Transform inventoryRendererPos;

    public UILabel titleLabel;

    public UILabel confirmButtonLabel;
    public UILabel retryButtonLabel;

    public UISprite purchaseTypeIconSprite;
    public UILabel costLabel;
    public UIButton confirmButton;
    public UIButton retryButton;

    public UILabel itemValueLabel;

    public GameObject rendererEffect;
    public GameObject startRendererEffect;
    public GameObject optionLabelEffect;

    [Header("Option Description UILabels")]
    public UILabel normalOptionTitleLabel;
    public UILabel uniqueOptionTitleLabel;
    public UILabel[] normalOptionLabels;
    public UILabel uniqueOptionLabel;
    public Transform[] labelEffectPositions;
    public Transform uniqueLabelEffectPosition;
 
    private InventoryItem m_targetItem;

    private Action<int> m_retryAction;
    private int m_shopID;
    private InventoryRenderer m_itemRenderer;

    /// <summary>
    /// Holds only the option-label effects made in OnSetLabelEffect, which OnLastEvent destroys;
    /// the start and renderer effects are not added here.
    /// </summary>
    private List<UIParticleSystem> m_effectList = new List<UIParticleSystem>();

    void Awake()
    {
        // Two extra event slots are made before handlers are attached to indexes 0 and 1.
        animationEventTrigger.SetAddtionalEventCount(2);
        animationEventTrigger.onAdditionalEvent[0] += OnSetLabelEffect;
        animationEventTrigger.onAdditionalEvent[1] += OnSetUILabelEvent;
        
        animationEventTrigger.onStartedEvent += OnStartRendererEvent;
        animationEventTrigger.onFinishedEvent += OnLastEvent;

        confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
        retryButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RetryBuy);

        normalOptionTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption);
        uniqueOptionTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UniqueOptionLabel);

        InitOptionDescUILabel();
    }

    public void SetData(InventoryItem item, UIDefines.ItemRecieveType recieveType, System.Action <int> retryAction ,int shopID ,PurchaseType type ,int cost)
    {
        this.m_targetItem = item;
        m_retryAction = retryAction;
        m_shopID = shopID;

        // SetButton reads m_retryAction, so it has to follow the assignment above.
        SetButton(shopID, type, cost);
        titleLabel.text = UIDefines.GetReciveTypeTitleString(recieveType, item.Info.Grade);
        SetRewardItem();
    }

    private void SetButton(int shopID, PurchaseType type, int cost)
    {
        // Retry is removed when there is no shop, the purchase type is Free or None, the cost is
        // negative, or there is no retry callback; the confirm button then moves to x = 0 and
        // keeps its y and z.
        if (shopID == -1 || type == PurchaseType.Free || type == PurchaseType.None || cost < 0 || m_retryAction == null)
        {
            GameObject.Destroy(retryButton.gameObject);

            Vector3 pos = confirmButton.transform.localPosition;
            confirmButton.transform.localPosition = new Vector3(0, pos.y, pos.z);
        }
        else
        {
            purchaseTypeIconSprite.spriteName = UIUnitConverter.PurchaseTypeToIconImageString(type);
            // Cost uses digit grouping, e.g. 12000 shows as "12,000".
            costLabel.text = cost.ToString("##,###");
        }
    }

    private void SetRewardItem()
    {
        m_itemRenderer = Instantiate(inventoryRendererPrefab) as InventoryRenderer;
        m_itemRenderer.transform.parent = inventoryRendererPos;
        m_itemRenderer.transform.localPosition = Vector3.zero;
        m_itemRenderer.transform.localScale = Vector3.one;

        // This first pass shows only the table info; OnSetUILabelEvent later draws the full item
        // in the same renderer.
        m_itemRenderer.setData(m_targetItem.Info, -1, false);
    }

    private UIParticleSystem CreateEffect(Transform parentTrans, GameObject targetRendererObject, GameObject effectObject, Vector3 scale)
    {
        GameObject effect = Instantiate(effectObject) as GameObject;
        effect.transform.parent = parentTrans;
        effect.transform.localScale = scale;
        effect.transform.localPosition = Vector3.zero;

        UIParticleSystem effectParticle = effect.GetComponent<UIParticleSystem>();

        // NGUI gives a depth one above the highest widget under the target object, so the effect
        // draws over what it decorates.
        effectParticle.depth = NGUITools.CalculateNextDepth(targetRendererObject);

        return effectParticle;
    }

    private void OnStartRendererEvent(GameObject target)
    {
        CreateEffect(inventoryRendererPos, m_itemRenderer.gameObject, startRendererEffect, Vector3.one);
    }

    private void OnLastEvent(GameObject target)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            Destroy(m_effectList[i].gameObject);
        }
    }

    private void InitOptionDescUILabel()
    {
        for (int i = 0; i < normalOptionLabels.Length; i++)
        {
            normalOptionLabels[i].text = "?";
        }
        uniqueOptionLabel.text = "?";
        itemValueLabel.text = "?";
    }

    private void OnSetUILabelEvent(GameObject target)
    {
        //item value desc
        itemValueLabel.text = m_targetItem.GetValueDescAppendLevelValue;

        CreateEffect(inventoryRendererPos, m_itemRenderer.gameObject, rendererEffect, Vector3.one);
        
        // Redrawing with the full item replaces the table-only view set up in SetRewardItem.
        m_itemRenderer.setData(m_targetItem, null);

        //일반 옵션
        DynamicOption[] dynamicOptionArray = m_targetItem.DynamicOptions;
        // Items with dynamic options fill labels in order, up to the label count; labels past the
        // option count keep their "?".
        if (dynamicOptionArray.Length > 0)
        {
            for (int i = 0; i < normalOptionLabels.Length; i++)
            {
				if (dynamicOptionArray.Length > i)
                {
                    SetOptionDesc(dynamicOptionArray[i], normalOptionLabels[i]);
                }
            }
        }
        else
        {
            // Without dynamic options, unique descriptions are fetched by 1-based index, and a
            // label whose description is empty is hidden instead.
            for (int i = 0; i < normalOptionLabels.Length; i++)
            {
                string optionDesc = m_targetItem.UniqueDescAppendValueIndex(i + 1);
                if (Util.IsNullOrEmpty(optionDesc) == false)
                {
                    SetOptionDesc(m_targetItem.UniqueDescAppendValueIndex(i + 1), normalOptionLabels[i]);
                }
                else
                {
                    normalOptionLabels[i].gameObject.SetActive(false);
                }
            }
        }

        //unique option
        if (m_targetItem.LegendDynamicOptions != null && m_targetItem.LegendDynamicOptions.Length > 0)
        {
            // Only the first legend option is shown; an item without any leaves the unique label
            // at "?".
            DynamicOption uniqueOption = m_targetItem.LegendDynamicOptions[0];
            SetOptionDesc(uniqueOption, uniqueOptionLabel);
        }
    }

    private void OnSetLabelEffect(GameObject target)
    {
        // labelEffectPositions is indexed in step with normalOptionLabels, so it needs at least as
        // many entries.
        for (int i = 0; i < normalOptionLabels.Length; i++)
        {
            UIParticleSystem effectParticle = CreateEffect(labelEffectPositions[i], labelEffectPositions[i].gameObject, optionLabelEffect, new Vector3(0.9f, 0.7f, 1f));
            m_effectList.Add(effectParticle);
        }

        UIParticleSystem uniqueEffectParticle = CreateEffect(uniqueLabelEffectPosition, uniqueLabelEffectPosition.gameObject, optionLabelEffect, new Vector3(0.9f, 1.2f, 1f));
        m_effectList.Add(uniqueEffectParticle);
    }

    private void SetOptionDesc(String option, UILabel targetLabel)
    {
        targetLabel.gameObject.SetActive(true);
        targetLabel.text = option;
    }

    /// <summary>
    /// Returns before touching the label when the option ID is Invalid or the table has no value
    /// for it, so the label keeps its current text and visibility.
    /// </summary>
    private void SetOptionDesc(DynamicOption option, UILabel targetLabel)
    {
        ItemDynamicOptionID optionTableID = option.DynamicOptionValueID;
        if (optionTableID == ItemDynamicOptionID.Invalid) return;

        OptionValue optionValue = ItemDynamicValueTable.GetOptionInfo(optionTableID, option.OptionValuePosition);
        if (optionValue == null) return;

        targetLabel.gameObject.SetActive(true);
        // Text is the option description, a space, then the value from GetValue(false).
        targetLabel.text = optionValue.GetDesc() + " " + optionValue.GetValue(false);
    }

    /// <summary>
    /// Confirm runs the better-equipment check; retry calls the stored action with the shop ID when
    /// both are set. Either way the dialog then fades out with no delay.
    /// </summary>
    public void OnClickButton(GameObject target)
    {
        if (target == confirmButton.gameObject)
        {
            Engine.Instance.BetterEquipedItemManager.CheckBetterEquip();
        }
        else if (target == retryButton.gameObject)
        {
            if(m_retryAction != null && m_shopID != -1)
                m_retryAction(m_shopID);
        }

        fadeOutEffect(0.0f);
    }
}
