/*
 * Fills one row of a reward table from a RewardDesc. SetData hides the rank marks, then picks a
 * title or grade badge by the row's formula type. It marks the row when the given rank falls
 * inside the row's Min–Max range, then SetReward fills up to five RewardIcon slots before the grid
 * is repositioned. Each RewardIcon first hides its sprite, texture and label and then shows only
 * the parts it was given, so a reused slot shows none of its earlier parts.
 */
using UnityEngine;
using ServerLibrary.Packets;
using ServerLibrary;

public class RewardDescRenderer : MonoBehaviour
{
    /// <summary>
    /// Serializable so the three widgets of each slot can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public class RewardIcon
    {
        public UISprite iconSprite;
        public UITextureLoaderFromAssetBundle iconTexture;
        public UILabel descLabel;

        public void SetActive(bool isActive)
        {
            iconSprite.gameObject.SetActive(isActive);
            iconTexture.gameObject.SetActive(isActive);
            descLabel.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// A sprite name wins over a texture name, so with both given only the sprite is shown;
        /// with neither, only the description stays visible, if there is one.
        /// </summary>
        public void SetRewardInfo(string spriteName = null, string textureName = null, string desc = null)
        {
            SetActive(false);

            if (Util.IsNullOrEmpty(spriteName) == false)
            {
                iconSprite.gameObject.SetActive(true);
                iconSprite.spriteName = spriteName;
            }
            else if (Util.IsNullOrEmpty(textureName) == false)
            {
                iconTexture.gameObject.SetActive(true);
                iconTexture.SetTextureName(textureName);
            }

            if (Util.IsNullOrEmpty(desc) == false)
            {
                descLabel.gameObject.SetActive(true);
                descLabel.text = desc;
            }
        }
    }

    /// <summary>
    /// Slot count: index 0 holds gold or gem, 1 holds honor points, and 2 to 4 hold the three
    /// package items.
    /// </summary>
    private const int rewardMaxCount = 5;
    public UILabel titleLabel;
    public GameObject top3Mark;
    public UILabel top3MarkLabel;
    public Color gradeTypeColor;
    public GameObject isMine;
    /// <summary>
    /// Indexed 0 to 2 in step with gradeLabels; SetData expects at least three entries in both.
    /// </summary>
    public GameObject[] gradeGameOjects;
    public UILabel[] gradeLabels;
    public RewardIcon[] rewardInfo = new RewardIcon[rewardMaxCount];
    public UIGrid UiGrid;

    /// <summary>
    /// myRank is compared with Min and Max as they stand, so a caller passes an absolute rank for
    /// league rows and a percentage for ratio rows; isMyChk runs for each row whose range contains
    /// it.
    /// </summary>
    public void SetData(RewardDesc info, bool rankChk = true, int myRank = 0, System.Action isMyChk = null)
    {
        top3Mark.SetActive(false);
        isMine.SetActive(false);

        // All three grade badges are reset so a reused renderer shows at most the one chosen
        // below.
        for (int i = 0; i < 3; i++)
        {
            gradeGameOjects[i].gameObject.SetActive(false);
        }

        if (info.Reward_Formula == RewardDescTable.RewardFormulaType.PVPLeagueClass)
        {
            string str = UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueRankingRewardDescRange);

            // With class 0 the range goes on a grade badge instead of the title: Max up to 100
            // uses badge 2, 101 to 300 uses badge 1, and above 300 uses badge 0; for example Min
            // 101, Max 250 shows badge 1 with that range.
            if (info.PvpLeagueClass == 0)
            {
                if (info.Max < 101)
                {
                    gradeGameOjects[2].gameObject.SetActive(true);
                    gradeLabels[2].text = string.Format(str, info.Min, info.Max);
                }
                else if (info.Max > 100 && info.Max < 301)
                {
                    gradeGameOjects[1].gameObject.SetActive(true);
                    gradeLabels[1].text = string.Format(str, info.Min, info.Max);
                }
                else if (info.Max > 300)
                {
                    gradeGameOjects[0].gameObject.SetActive(true);
                    gradeLabels[0].text = string.Format(str, info.Min, info.Max);
                }

                titleLabel.text = string.Empty;
            }
            else
            {
                titleLabel.text = string.Format(str, info.Min, info.Max);
            }

            titleLabel.applyGradient = true;
            titleLabel.color = Color.white;
        }
        else if (info.Reward_Formula == RewardDescTable.RewardFormulaType.RankingGrade)
        {
            string str = UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueRankingRewardDescRatioRange);

            // A ratio row starting at 0 is shown as a top-percent text; for example Max 10 gives
            // the top-rank text, a space, 10, then the percent text. Other rows use the range
            // format.
            if (info.Min == 0)
            {
                titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TopRankText) + " " + info.Max + UIStringDatas.GetStringData(UIStringDatas.StringData.PercentText);
            }
            else
            {
                titleLabel.text = string.Format(str, info.Min, info.Max);
            }

            titleLabel.applyGradient = false;
            titleLabel.color = gradeTypeColor;
        }

        //랭크 체크
        if (info.Min <= myRank && myRank <= info.Max)
        {
            isMine.SetActive(rankChk);
            if (isMyChk != null)
                isMyChk();
        }

        //보상 체크
        SetReward(info);

        // Runs after the slots are shown or hidden so the grid layout is recomputed for the new
        // set of entries.
        UiGrid.Reposition();
    }

    /// <summary>
    /// The gold/gem icon depends on whether Gem is -1, and the amount depends on whether Gold is
    /// -1. For example, Gem -1 with Gold 1500 shows the gold icon and "x1,500". The gold format
    /// turns an amount of 0 into just "x".
    /// </summary>
    void SetReward(RewardDesc info)
    {
        // Gold, Gem
        rewardInfo[0].SetRewardInfo(
            info.Gem == -1 ? UIUnitConverter.PurchaseTypeToIconImageString(PurchaseType.Gold) : UIUnitConverter.PurchaseTypeToIconImageString(PurchaseType.Gem)
            , null
            ,"x" + (info.Gold == -1 ? info.Gem.ToString() : info.Gold.ToString("##,###")));

        //명예 포인트
        rewardInfo[1].SetRewardInfo(null, UIUnitConverter.PurchaseTypeToIconImageString(PurchaseType.HonorPoint), "x" + info.HonorPoint);
        // The honor slot is filled first and then hidden again when HonorPoint is 0 or less.
        rewardInfo[1].SetActive(info.HonorPoint > 0);

        //아이템
        if (info.PackageItem_0 != 0)
        {
            // A package item ID of 0 means no item; otherwise the slot shows the item's icon
            // texture and its table stack count.
            rewardInfo[2].SetRewardInfo(null, PackageItemTable.Get(info.PackageItem_0).IconURL, "x" + PackageItemTable.Get(info.PackageItem_0).StackCount);
        }
        else
        {
            rewardInfo[2].SetActive(false);
        }

        if (info.PackageItem_1 != 0)
        {
            rewardInfo[3].SetRewardInfo(null, PackageItemTable.Get(info.PackageItem_1).IconURL, "x" + PackageItemTable.Get(info.PackageItem_1).StackCount);
        }
        else
        {
            rewardInfo[3].SetActive(false);
        }

        if (info.PackageItem_2 != 0)
        {
            rewardInfo[4].SetRewardInfo(null, PackageItemTable.Get(info.PackageItem_2).IconURL, "x" + PackageItemTable.Get(info.PackageItem_2).StackCount);
        }
        else
        {
            rewardInfo[4].SetActive(false);
        }
    }
}
