/*
 * Shows a received item or reward in the same way as the other reward popup. The differences are
 * in titles, package naming and reward types. Package overloads write the raw table name and load
 * the icon, but do not switch the sprite on themselves; only the RewardInfo overload does. The
 * RewardInfo overload also handles guild contribution boxes, whose icon and name come from a
 * table. OnButtonClick sends the stored gacha result to the completion callback unless it is Fee,
 * then runs the confirm callback and fades out.
 */
using System;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class ItemRewardCompleteTextureDialog : DialogComponent
{
    public UILabel m_titleLabel;                    // 타이틀
    public UILabel m_confirmButtonLabel;            // 구입버튼 라벨
    public UILabel m_itemRewardLabel;
    public UILabel m_valueLabel;
    public UITextureLoaderFromAssetBundle m_normalSprite;
    public UIButton m_confirmButton;

    public InventoryRenderer m_inventoryRendererPrefeb;             // 인벤토리 렌더러 (보상)
    private InventoryRenderer              m_inventoryRenderer;     // 인벤토리 렌더러

    /// <summary>
    /// Set only by the gacha overload, and read by OnButtonClick.
    /// </summary>
    private Action<GachaResult>             m_onComplete;           // 완료시 콜백
    private GachaResult                     m_gachaResult;
    /// <summary>
    /// Cleared by the gacha overload and the two-argument package overload; set by the others.
    /// </summary>
    private Action                          m_onConfirm;            // 완료시 콜백
    
    protected override void Start()
    {
        base.Start();
        
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
    }

    public void SetData(GetItemCause type, GachaResult item, Action<GachaResult> onComplete)
    {
        // Buy uses the "UI_Click" sound and every other cause uses "UI_Shop_Button"; a
        // FactorialUIPlaySound component must be on the button.
        m_confirmButton.gameObject.GetComponent<FactorialUIPlaySound>().m_audioID = ( type == GetItemCause.Buy ? "UI_Click" : "UI_Shop_Button" );

        // 타입에 맞춰서 타이틀 설정
        string title = GetItemCauseToTitle(type);

        if (m_titleLabel != null)
            m_titleLabel.text = title;

        // The renderer is created on the first gacha call only and reused afterwards.
        CreateRenderer();
        GachaData gachaData = UIUnitConverter.ItemInfoToGachaRendererData(item);
        // Stack items are rendered further down from a StackInventoryItem built from item.Value
        // and StackCount.
        if (item.GachaType != GachaType.Stack_Item)
            m_inventoryRenderer.setData(gachaData, false);

        // 콜백등록
        m_gachaResult = item;
        m_onComplete = onComplete;
        // A zero count would format as an empty string with "##,###", so the label is left as it
        // was.
        if(item.StackCount != 0 )
            m_valueLabel.text = item.StackCount.ToString("##,###") + UIStringDatas.GetStringData(UIStringDatas.StringData.ItemGetCount);

        if (item.GachaType == GachaType.Stack_Item)
        {
            // 재료라면 
            StackInventoryItem dummy = new StackInventoryItem();
            dummy.StackItemTableID = new StackItemTableID(item.Value);
            dummy.Count = item.StackCount;

            // 렌더러에 셋.
            m_inventoryRenderer.setData(dummy, null, false);
        }

        // The reward name always comes from the stack item table keyed by item.Value, whatever the
        // gacha type.
        m_itemRewardLabel.text = StackItemTable.GetInfo(new StackItemTableID(item.Value)).Name;

        // 사용안하는 콜백
        m_onConfirm = null;
    }

    public void SetData(GetItemCause type, Int32 packageItemID)
    {
        // 타입에 맞춰서 타이틀 설정
        string title = GetItemCauseToTitle(type);

        if (m_titleLabel != null)
            m_titleLabel.text = title;

        PackageItemInfo info = PackageItemTable.Get(packageItemID);
        // Uses the package's plain table name with the acquire notice appended, not the composed
        // grade and count name.
        m_itemRewardLabel.text = info.Name + UIStringDatas.GetStringData(UIStringDatas.StringData.AcquireItemNotice);

        // 사용안하는 콜백
        m_onConfirm = null;
        
        // This overload does not activate the sprite object, so the icon shows only if the sprite
        // is already active.
        m_normalSprite.SetTextureName(info.IconURL);
    }

    public void SetData(GetItemCause type, Int32 packageItemID, Action onConfirm)
    {
        // 타입에 맞춰서 타이틀 설정
        string title = GetItemCauseToTitle(type);

        if (m_titleLabel != null)
            m_titleLabel.text = title;

        PackageItemInfo info = PackageItemTable.Get(packageItemID);
        m_itemRewardLabel.text = info.Name + UIStringDatas.GetStringData(UIStringDatas.StringData.AcquireItemNotice);
        
        m_normalSprite.SetTextureName(info.IconURL);

        m_onConfirm = onConfirm;
    }
    
    /// <summary>
    /// Buy and Reward use different strings than the other dialog, and DissassemblePet is not
    /// listed here, so it gets an empty title.
    /// </summary>
    private string GetItemCauseToTitle(GetItemCause type)
    {
        string title = string.Empty;

        switch (type)
        {
            case GetItemCause.Buy:              title = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyItemFinished);      break;
            case GetItemCause.Dissassemble:     title = UIStringDatas.GetStringData(UIStringDatas.StringData.SuccessDissassemble);  break;
            case GetItemCause.UpgradeSuccess:   title = UIStringDatas.GetStringData(UIStringDatas.StringData.UpgradeSuccess);        break;
            case GetItemCause.Reward:           title = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceive);        break;
            case GetItemCause.RuneUpgrade:      title = UIStringDatas.GetStringData(UIStringDatas.StringData.EvolutionResult);      break;
            case GetItemCause.RuneChange:       title = UIStringDatas.GetStringData(UIStringDatas.StringData.ConversionResult);     break;
            default:                            title = string.Empty;                                           break;
        }

        return title;
    }

    /// <summary>
    /// Ticket reward types other than RewardTicketCount are not listed here, so they end with an
    /// empty icon name and empty text.
    /// </summary>
    public void SetData(GetItemCause type, RewardInfo info, string prefix = null, Action onConfirm = null)
    {
        string textureName = string.Empty;
        string rewardText = string.Empty;
        string title = GetItemCauseToTitle(type);

        if (m_titleLabel != null)
            m_titleLabel.text = title;

        switch (info.RewardType)
        {
            case RewardType.Gold:
                textureName = "shop_gold_1";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ValueGetGold));
                break;
            case RewardType.Gem:
                textureName = "shop_gem_1";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ValueGetGem));
                break;
            case RewardType.Honor:
                textureName = "HonorIcon";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ValueGetHonor));
                break;
            case RewardType.RewardExp:
                textureName = "XpIcon";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ValueGetExp));
                break;
            case RewardType.RewardRoyalRankExp:
                textureName = "AchievementIcon";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ValueGetRoyalRankExp));
                break;
            case RewardType.RewardGuildContributionBox:
                // RewardValue is cast to int and used as the id into the guild contribution table,
                // not shown as an amount.
                GuildContributionRewardInfo guildContributionRewardInfo = GuildContributionRewardTable.GetGuildContributionRewardInfo((int)info.RewardValue);
                textureName = guildContributionRewardInfo.BoxIcon;
                rewardText = guildContributionRewardInfo.Name;
                // The value label is hidden for boxes, and nothing in this class switches it back
                // on. Later rewards shown on the same instance therefore also hide their amount.
                m_valueLabel.transform.gameObject.SetActive(false);
                break;
            case RewardType.RewardTicketCount:
                textureName = "shop_storyticket_1";
                rewardText = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.Ticket));
                break;
        }

        m_normalSprite.gameObject.SetActive(true);

        // This is still written for boxes, but it is not visible because the label was deactivated
        // above.
        m_valueLabel.text = "+" + info.RewardValue.ToString("##,###");
        m_normalSprite.SetTextureName(textureName);

        prefix = prefix ?? string.Empty;

        m_itemRewardLabel.text = prefix + rewardText;

        m_onConfirm = onConfirm;
    }

    /// <summary>
    /// Creates the renderer once as a child placed 35 units above center, at unit scale.
    /// </summary>
    private void CreateRenderer()
    {
        if (m_inventoryRenderer == null)
        {
            m_inventoryRenderer = Instantiate<InventoryRenderer>(m_inventoryRendererPrefeb);
            m_inventoryRenderer.transform.parent = transform;
            m_inventoryRenderer.transform.localScale = Vector3.one;
            m_inventoryRenderer.transform.localPosition = new Vector3(0, 35.0f, 0);
        }
    }

    public void OnButtonClick()
    {
        // A Fee result skips the completion callback, but the confirm callback still runs.
        if (m_gachaResult.GachaType != GachaType.Fee)
        {
            if (m_onComplete != null)
                m_onComplete(m_gachaResult);
        }

        if (m_onConfirm != null)
            m_onConfirm();

        fadeOutEffect(0.0f);
    }
}
