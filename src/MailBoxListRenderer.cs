/*
 * Fills one row of a mail list from a MailBoxInfo record and counts down its expiry label. setData
 * is the entry point: it records the mail's type and selection ids, then uses the private helpers
 * to pick the icon, sender sprite, reward text, title, count and time label, and stores the
 * receive callback. After that, Update counts the remaining seconds down in whole-second steps
 * unless the mail is permanent. OnButtonClick reports the mail number, type and a type-dependent
 * value through the stored callback. The helpers read jewerlyId and m_selectedItemId, so setData
 * must assign those before it calls iconImageConverter and GetPackageItemInfo.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using UnityEngine;
using GameDefines;

public class MailBoxListRenderer : MonoBehaviour
{
    /// <summary>
    /// This and m_iconSprite are both texture loaders, but only one is active per row: StackItem
    /// mails use this one and every other type uses m_iconSprite.
    /// </summary>
    public UITextureLoaderFromAssetBundle m_iconTexture;
    public UISprite m_senderImage;
    public UITextureLoaderFromAssetBundle m_iconSprite;
    public UILabel m_mailInfoLabel;
    public UILabel m_limitTimeLabel;
    public UILabel m_valueLabel;
    public UILabel m_receiveButtonLabel;
    public UIButton m_receiveButton;
    public UILabel m_rewardTypeInfo;

    /// <summary>
    /// Holds the mail number taken from setData; it is exposed as mailNo and passed to the receive
    /// callback.
    /// </summary>
    private long m_rendererIndex;
    private int m_stackITemID;
    /// <summary>
    /// Accessory selection id, copied from MailTypeValue for JewerlySelection mails; while it is
    /// negative the icon and reward-text helpers return empty strings for that type.
    /// </summary>
    private int jewerlyId = -1;
    /// <summary>
    /// Selection id copied from MailTypeValue for SelectedItem mails; the same negative-means-empty
    /// rule applies in the helpers.
    /// </summary>
    private int m_selectedItemId = -1;
    /// <summary>
    /// Grade names in grade order, built once per instance. GetPackageItemInfo indexes this array
    /// with the grade value minus one, so grade 1 picks the first entry.
    /// </summary>
    private readonly string[] m_itemTitleLabels = new string[]
    {
        UIStringDatas.GetStringData(UIStringDatas.StringData.Normal),
        UIStringDatas.GetStringData(UIStringDatas.StringData.Luxury),
        UIStringDatas.GetStringData(UIStringDatas.StringData.Unique),
        UIStringDatas.GetStringData(UIStringDatas.StringData.Hero),
        UIStringDatas.GetStringData(UIStringDatas.StringData.Legend),
        UIStringDatas.GetStringData(UIStringDatas.StringData.Myth),
    };

    private MailType m_mailType;
    /// <summary>
    /// Replaced on every setData. OnButtonClick invokes it without a null check, so setData must
    /// run before any click.
    /// </summary>
    private Action<long, MailType, int> _onReceiveEvent; // mailNo
    /// <summary>
    /// Seconds left before expiry; Update decrements it and stops changing it once it reaches zero
    /// or below.
    /// </summary>
    private int m_remainTime;
    /// <summary>
    /// Fraction of a second left over between Update frames, carried forward so no time is lost
    /// when whole seconds are subtracted.
    /// </summary>
    private float m_flowTime;
    /// <summary>
    /// True for permanent mails; Update then never touches the time label.
    /// </summary>
    private bool m_keepInfinite;

    public long mailNo
    {
        get { return m_rendererIndex; }
    }
    public int stackItemID
    {
        get { return m_stackITemID; }
    }

    public void setData(MailBoxInfo data, Action<long, MailType, int> receiveAction)
    {
        // Only these types carry an item, package or selection id in MailTypeValue. For all other
        // types packageItemId becomes 0 and the reward text comes from MailTypeToString instead.
        bool isRewardableType = (data.MailType == MailType.ItemPackage ||
                                data.MailType == MailType.Level_ItemPackage ||
                                data.MailType == MailType.StackItem ||
                                data.MailType == MailType.NickNameChange ||
                                data.MailType == MailType.UserNameChange ||
                                data.MailType == MailType.JewerlySelection ||
                                data.MailType == MailType.SelectedItem);

        m_mailType = data.MailType;
        // These fields are assigned before the icon and reward-text lookups below, because those
        // helpers read the fields instead of taking the id as a parameter.
        if (data.MailType == MailType.JewerlySelection)
        {
            jewerlyId = data.MailTypeValue;
        }
        if (data.MailType == MailType.SelectedItem)
        {
            m_selectedItemId = data.MailTypeValue;
        }
        int packageItemId = isRewardableType ? data.MailTypeValue : 0;
        string iconImage = iconImageConverter(data.MailType, packageItemId);
        string limitTime = UIUnitConverter.SecondToDays(data.RemainSec);

        SetSenderImage(data.MailType);

        m_keepInfinite = PeriodTypeConverter(data.PeriodType);
        m_remainTime = data.RemainSec;
        bool isStackItem = (data.MailType == MailType.StackItem);
        // StackItem icons go to the texture loader and all other types go to the sprite loader;
        // the two SetActive calls below then show only the loader that received a name.
        if (isStackItem == false)
        {
            m_iconSprite.SetTextureName(iconImage);
        }
        else
        {
            m_iconTexture.SetTextureName(iconImage);
        }

        m_iconSprite.gameObject.SetActive(isStackItem == false);
        m_iconTexture.gameObject.SetActive(isStackItem);

        m_rendererIndex = data.MailNO;
        m_rewardTypeInfo.text = isRewardableType ? GetPackageItemInfo(data.MailType, packageItemId, data.StackCount) : UIUnitConverter.MailTypeToString(data.MailType, data.MailTypeValue);
        string mailTitle = GetMailTitle(data);

        m_mailInfoLabel.text = "[D1D3D2]" + mailTitle;
        // Permanent mails show a fixed string instead of the converted remaining time, and Update
        // never overwrites it.
        m_limitTimeLabel.text = m_keepInfinite ? UIStringDatas.GetStringData(UIStringDatas.StringData.KeepInfinite) : limitTime;
        m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Receive);
        SetItemCountLabel(data);

        _onReceiveEvent = receiveAction;
    }

    /// <summary>
    /// Auction gem, item and stack-item mails get the auction sprite; every other type uses the
    /// mailbox sprite.
    /// </summary>
    private void SetSenderImage(MailType mailType)
    {
        if (mailType == MailType.Auction_Gem ||
            mailType == MailType.Auction_Item ||
            mailType == MailType.Auction_StackItem)
        {
            m_senderImage.spriteName = "AuctionIcon";
        }
        else
        {
            m_senderImage.spriteName = "MailBoxIcon";
        }
    }

    /// <summary>
    /// Stack-item types show their StackCount directly, for example 3 becomes x3; every other type
    /// gets its text from TypeToCount.
    /// </summary>
    private void SetItemCountLabel(MailBoxInfo data)
    {
        if (data.MailType == MailType.Auction_StackItem ||
            data.MailType == MailType.StackItem)
        {
            m_valueLabel.text = "x" + data.StackCount;
        }
        else
        {
            m_valueLabel.text = TypeToCount(data.MailType, data.MailTypeValue);
        }
    }

    /// <summary>
    /// A StringIndex of -1 means the message text is used as is. Otherwise purchase mails build the
    /// title from a fixed dialog entry plus the shop item's name. Other mails format a string-table
    /// entry with the sender name, or with the MailTypeValue number for SelectedItem mails.
    /// </summary>
    private string GetMailTitle(MailBoxInfo data)
    {
        if (data.StringIndex == -1) { return data.Msg; }

        switch (data.RecieveType)
        {
        case RecieveType.Purchase:
        {
            DialogTable.DialogInfo purchaseDialogInfo = DialogTable.Get(3017);
            // If either lookup fails, the title is empty instead of partial.
            if (purchaseDialogInfo == null || string.IsNullOrEmpty(purchaseDialogInfo.Desc))
            {
                return string.Empty;
            }

            WrapShopItemInfo purchaseInfo = Engine.Instance.ShopDataManager.GetShopItem(data.StringIndex);
            if (purchaseInfo == null || string.IsNullOrEmpty(purchaseInfo.Info.NameText))
            {
                return string.Empty;
            }
            // Symbols are stripped from the bonus text before it is appended. For example, dialog
            // text "Purchase", item name "Pack" and bonus "Bonus" give "Purchase(Pack Bonus)".
            string bonusText = string.IsNullOrEmpty(purchaseInfo.Info.Bonus_Text) ? 
                string.Empty : " " + NGUIText.StripSymbols(purchaseInfo.Info.Bonus_Text);
            return string.Format("{0}({1})", purchaseDialogInfo.Desc, purchaseInfo.Info.NameText + bonusText);
        }
        default:
        {
            if (data.MailType == MailType.SelectedItem)
            {
                return UIUnitConverter.StringIndexToString(data.StringIndex, data.MailTypeValue.ToString());
            }
            return UIUnitConverter.StringIndexToString(data.StringIndex, data.SenderName);
        }
        }
    }

    /// <summary>
    /// Returns the count text shown beside the icon, prefixed with x, or an empty string.
    /// </summary>
    private string TypeToCount(MailType type, int value)
    {
        string returnString = string.Empty;
        switch (type)
        {
            case MailType.ItemPackage:
                // An unknown package id leaves the count text empty.
                if (PackageItemTable.Get(value) != null)
                {
                    returnString = "x" + PackageItemTable.Get(value).StackCount;
                }
                break;

            case MailType.Level_ItemPackage:
                LevelPackageItemInfo levelPackageItemInfo = LevelPackageItemTable.Get(value);
                if (levelPackageItemInfo == null)
                {
                    return string.Empty;
                }
                // The package actually granted depends on the player's current level, so the count
                // is read from the package that this level resolves to.
                int currentPackageItemID = levelPackageItemInfo.GetCurrentPackageItemID(Engine.Instance.PlayerInfo.Level.RawValue);

                return "x" + PackageItemTable.Get(currentPackageItemID).StackCount;

            // These types show no count here; stack items get theirs from SetItemCountLabel
            // instead.
            case MailType.StackItem:
            case MailType.NickNameChange:
            case MailType.JewerlySelection:
            case MailType.Auction_Item:
            case MailType.SelectedItem:
            case MailType.UserNameChange:
                returnString = string.Empty;
                break;
            case MailType.PVE_TICKET:
            case MailType.Auction_Gem:
                // The value > 0 check stops a bare x for zero or negative values. The format adds
                // group separators, so 1500 becomes x1,500.
                returnString = value > 0 ? "x" + value.ToString("##,###") : string.Empty;
                break;
            default:
                returnString = value > 0 ? "x" + value.ToString("##,###") : string.Empty;
                break;
        }
        return returnString;
    }

    /// <summary>
    /// Counts the remaining time down using the engine's unscaled frame time. It does nothing for
    /// permanent mails or once the time has run out.
    /// </summary>
    private void Update()
    {
        if (m_keepInfinite)
        {
            return;
        }

        if (m_remainTime <= 0)
        {
            return;
        }
        m_flowTime += Engine.Instance.UnscaledDeltaTime;
        // The label is rewritten only when at least one whole second has built up. For example, if
        // frames total 2.3 seconds, flowTimeInt is 2, m_remainTime drops by 2 and 0.3 carries into
        // the next frame.
        if (1f <= m_flowTime)
        {
            int flowTimeInt = (int)Math.Floor(m_flowTime);
            m_flowTime -= flowTimeInt;
            m_remainTime -= flowTimeInt;

            string limitTime = UIUnitConverter.SecondToDays(m_remainTime);
            m_limitTimeLabel.text = limitTime;
        }
    }

    /// <summary>
    /// Destroys this row's GameObject; the renderer must not be used after this call.
    /// </summary>
    public void Dispose()
    {
        Destroy(gameObject);
    }

    public void OnButtonClick()
    {
        // SelectedItem mails report their selected item id. Every other type reports jewerlyId,
        // which stays -1 unless setData received a JewerlySelection mail.
        int mailTypeValue = (m_mailType == MailType.SelectedItem) ? m_selectedItemId : jewerlyId;
        _onReceiveEvent(m_rendererIndex, m_mailType, mailTypeValue);

    }

    /// <summary>
    /// Builds the reward description for the rewardable types listed in setData. Any type not
    /// matched here keeps an empty string.
    /// </summary>
    private string GetPackageItemInfo(MailType type, int packageItemID, int stackItemCount)
    {
        string returnString = string.Empty;
        switch (type)
        {
            case MailType.ItemPackage:
                // An unknown package id returns empty before the name lookup runs.
                if (PackageItemTable.Get(packageItemID) == null)
                {
                    return string.Empty;
                }
                string packageTitle = UIUnitConverter.ProductTypeToString(ProductType.PackageItem, packageItemID)
                    .MakeString(UIUnitConverter.PackageItemNameDiplayType.GradeNameCountLevel);
                returnString = packageTitle;
                break;
            case MailType.Level_ItemPackage:
                string levelPackageTitle = UIUnitConverter.ProductTypeToString(ProductType.LevelPackageItem, packageItemID)
                    .MakeString(UIUnitConverter.PackageItemNameDiplayType.GradeNameCountLevel);
                // Level packages append a fixed suffix string to the package title.
                returnString = levelPackageTitle + UIStringDatas.GetStringData(UIStringDatas.StringData.MailRewardPackageItem);
                break;
            case MailType.StackItem:
                // Shows the stack item's name followed by a format string filled in with the
                // mail's StackCount.
                returnString =
                    StackItemTable.GetInfo(new StackItemTableID(packageItemID)).Name +
                    string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.MailRewardStackItem), stackItemCount);
                break;

            case MailType.NickNameChange:
                returnString = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NicknameMailInfo));
                break;
            case MailType.UserNameChange:
                returnString = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.KnightNameMailInfo));
                break;
            case MailType.JewerlySelection:
                if (jewerlyId < 0)
                {
                    return string.Empty;
                }
                // The grade picks a label at index grade minus one, the accessory's type
                // description is appended, and the pair fills the accessory choice format string.
                GradeType gradeType = AccessoriesSelectTable.Get(jewerlyId).Grade;
                string acceccoryTitleName = m_itemTitleLabels[(int)gradeType - 1] + " " +
                    AccessoriesSelectTable.Get(jewerlyId).Type_Desc;

                returnString = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.AccessoryChoiceInfo), acceccoryTitleName);
                break;
            case MailType.SelectedItem:
                if (m_selectedItemId < 0)
                {
                    return string.Empty;
                }
                string selectedItemName = SelectedItemTable.Get(m_selectedItemId).m_desc;
                // Selected items use the same fixed suffix as level packages.
                returnString = selectedItemName + UIStringDatas.GetStringData(UIStringDatas.StringData.MailRewardPackageItem);
                break;
        }

        return returnString;
    }

    /// <summary>
    /// Maps a mail type to an icon name. Currencies, tickets and auction boxes use fixed names,
    /// while packages, stack items and selections are looked up in tables. Unlisted types log a
    /// message and return an empty string.
    /// </summary>
    private string iconImageConverter(MailType type, int packageItemID)
    {
        string iconImage = string.Empty;

        switch (type)
        {
            case MailType.Gem:
            case MailType.PurchaseGem:
            case MailType.Auction_Gem:
                iconImage = "shop_gem_1";
                break;
            case MailType.Gold:
                iconImage = "shop_gold_1";
                break;
            case MailType.ItemPackage:
                PackageItemInfo info = PackageItemTable.Get(packageItemID);
                if (info != null)
                {
                    iconImage = PackageItemTable.Get(packageItemID).IconURL;
                }
                else
                {
                    iconImage = string.Empty;
                }
                break;
            case MailType.PVE_TICKET:
                iconImage = "shop_storyticket_1";
                break;
            case MailType.HonorPoint:
                iconImage = "HonorIcon";
                break;
            case MailType.Level_ItemPackage:
                LevelPackageItemInfo levelPackageItemInfo = LevelPackageItemTable.Get(packageItemID);
                if (levelPackageItemInfo == null)
                {
                    return string.Empty;
                }
                // As in TypeToCount, the icon comes from the package that the player's current
                // level resolves to.
                int currentPackageItemID = levelPackageItemInfo.GetCurrentPackageItemID(Engine.Instance.PlayerInfo.Level.RawValue);
                iconImage = PackageItemTable.Get(currentPackageItemID).IconURL;
                break;
            case MailType.StackItem:
                iconImage = StackItemTable.GetInfo(new StackItemTableID(packageItemID)).IconID;
                break;
            case MailType.NickNameChange:
                iconImage = "item_ticket_changename";
                break;
            case MailType.UserNameChange:
                iconImage = "item_ticket_changename_knightage";
                break;
            case MailType.JewerlySelection:
                if (jewerlyId < 0)
                {
                    return string.Empty;
                }
                iconImage = AccessoriesSelectTable.Get(jewerlyId).Icon_ID;
                break;
            case MailType.SelectedItem:
                if (m_selectedItemId < 0)
                {
                    return string.Empty;
                }
                iconImage = SelectedItemTable.Get(m_selectedItemId).m_iconID;
                break;
            case MailType.Auction_Item:
            case MailType.Auction_StackItem:
                iconImage = "shop_auctionBox";
                break;
            case MailType.Akkad:
                iconImage = "Akkad";
                break;
            case MailType.DEFENCE_TICKET:
                iconImage = "shop_challengeticket_abyssdungeon_1";
                break;
            case MailType.FFA_TICKET:
                iconImage = "shop_challengeticket_battleroyale_1";
                break;
            case MailType.GUILDBATTLE_TICKET:
                iconImage = "shop_challengeticket_guildbattle_1";
                break;
            case MailType.LEAGUE_TICKET:
                iconImage = "shop_challengeticket_leaguebattle_1";
                break;
            case MailType.RAID_TICKET:
                iconImage = "shop_challengeticket_raid_1";
                break;
            default:
                Util.DevLog("Wrong Mail Type");
                break;
        }
        return iconImage;
    }

    private bool PeriodTypeConverter(PeriodType type)
    {
        // Only Permanent counts as never expiring; every other period type returns false.
        if (type == PeriodType.Permanent) { return true; }

        return false;
    }
}
