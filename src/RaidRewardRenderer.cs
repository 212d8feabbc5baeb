/*
 * Fills one participant card on the raid reward screen: reward or no-reward state, markers for the
 * local player and AI players, a participation percent, class icon, rank, level and name, and a
 * bonus note on the first card. SetData reads the MultiBattleRewardData and looks the creature up
 * in the engine's CreatureRepository; GetAttach gives the dialog the transform to parent the
 * reward item under.
 */
using UnityEngine;
using Assets.Script.Engine;



public class RaidRewardRenderer : MonoBehaviour
{
    [SerializeField]
    private GameObject m_inventoryItemPos;
    [SerializeField]
    private GameObject m_noRewardItem;    
    [SerializeField]
    private UISprite   m_classImage;
    
    [SerializeField]
    private UILabel m_rankLabel;    
    [SerializeField]
    private UILabel m_levelNameLabel;
    [SerializeField]
    private UILabel m_noRewardedItemLabel;
    [SerializeField]
    private GameObject m_mine;
    [SerializeField]
    private GameObject m_ai;
    [SerializeField]
    private UILabel m_joinLabel;
    [SerializeField]
    private UILabel m_firstRewardInfo;
    public void SetData(bool rewardedItem, MultiBattleRewardData rewardInfo, int nContribution, int ranking)
    {
        m_noRewardItem.SetActive(!rewardedItem);
        m_noRewardedItemLabel.text = (!rewardInfo.IsMyself && rewardInfo.IsAIPlayer) ? UIStringDatas.GetStringData(UIStringDatas.StringData.NoRewardAI) : UIStringDatas.GetStringData(UIStringDatas.StringData.NoReward);

        m_mine.SetActive(rewardInfo.IsMyself);
        m_ai.SetActive(!rewardInfo.IsMyself && rewardInfo.IsAIPlayer);

        // In EliteRaid the passed contribution is shown instead of the damage percent. Rewarded
        // and AI rows use the RaidResultJoinPercentS string, other rows RaidResultJoinPercentF.
        if (rewardedItem)
        {
            if (Assets.Script.Engine.Engine.Instance.CombatType == CombatType.EliteRaid)
            {
                m_joinLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidResultJoinPercentS, nContribution);
            }
            else
            {
                m_joinLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidResultJoinPercentS, rewardInfo.DamagePercent);
            }           
        }
        else
        {
            if (rewardInfo.IsAIPlayer)
            {
                // A negative damage percent shows as 0; in EliteRaid the contribution replaces it
                // unchanged.
                int value = (rewardInfo.DamagePercent > 0) ? rewardInfo.DamagePercent : 0;

                if (Assets.Script.Engine.Engine.Instance.CombatType == CombatType.EliteRaid)
                {
                    value = nContribution;
                }

                m_joinLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidResultJoinPercentS, value);
            }
            else
            {
                int perValue = (Assets.Script.Engine.Engine.Instance.CombatType == CombatType.EliteRaid) ? nContribution : rewardInfo.DamagePercent;

                // For non-AI players without a reward, either source is clamped to 0.
                if (perValue < 0) perValue = 0;

                m_joinLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidResultJoinPercentF, perValue);
            }

        }

        // Every child with a UISprite under the no-reward block is tinted one fixed color.
        if (m_noRewardItem.activeSelf)
        {
            foreach (Transform child in m_noRewardItem.transform)
            {
                if (child.GetComponent<UISprite>() != null)
                {
                    child.GetComponent<UISprite>().color = new Color(0, 1, 1);
                }
            }
        }

        Assets.Script.Engine.CreatureScript script = Assets.Script.Engine.Engine.Instance.CreatureRepository.Get(rewardInfo.NetID);

        // Icon, rank and level and name are set only when the creature is in the repository;
        // otherwise they keep their previous values.
        if (script != null)
        {
            m_classImage.spriteName = ClassIdToIconURL(script.ClassID);

            m_rankLabel.text = rewardInfo.Rank.ToString() + UIStringDatas.GetStringData(UIStringDatas.StringData.Ranking);
            m_levelNameLabel.text = Util.MakeReadableLevel(script.Stat.Level) + "\n" + script.Name;
        }

        // ranking is the card's index from the dialog, so only the first card, and only for a
        // non-AI player, shows the gold bonus percent from LocalFormulaTable.
        if (ranking == 0 && !rewardInfo.IsAIPlayer)
        {
            m_firstRewardInfo.gameObject.SetActive(true);
            m_firstRewardInfo.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidGoldUp) + LocalFormulaTable.Get(LocalFormulaDataTitle.RaldFirstPlayerRewardPercent).Value + "%";
        }
        else
        {
            m_firstRewardInfo.gameObject.SetActive(false);
        }

    }

    public Transform GetAttach()
    {
        return this.m_inventoryItemPos.transform;
    }

    /// <summary>
    /// Only class IDs 0 to 2 have icons; any other ID returns string.Empty.
    /// </summary>
    private string ClassIdToIconURL(int classId)
    {
        switch (classId)
        {           
            case 0:
                return "Warrior_small";
            case 1:
                return "Mage_small";
            case 2:
                return "SwordMaster_small";
            default:
                return string.Empty;
        }
    }

}
