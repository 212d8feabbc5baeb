/*
 * Lists the reward rows for one combat type and marks the player's own row. SetData stores the
 * combat type, and Start then calls Invalidate, which picks the title, loads the rows from
 * RewardDescTable and hands them to SetRenderers; SetData therefore has to come before Start.
 * SetRenderers grows a pool of row renderers and reads the player's rank and the total count for
 * the mode. It then passes each row either the absolute rank or a percentage. OnMyRank clears
 * rankChk the first time a row contains the player, so only the first matching row shows the mark.
 */
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;
using System.Collections.Generic;

public class RewardsListDialog : DialogComponent
{
    public UILabel titleLabel;
    public UIButton closeButton;
    public UIGrid rendererContainer;
    public RewardDescRenderer rewardsRendererPrefab;
    public UIGrid UiGrid;
    public GameObject[] lines;

    /// <summary>
    /// Passed to every row renderer, which invokes it when the rank it was given lies inside its
    /// range.
    /// </summary>
    public System.Action OnMyRank;

    private readonly List<RewardDescRenderer> renderers = new List<RewardDescRenderer>();
    private CombatType combatType;
    /// <summary>
    /// Read again for each row in SetRenderers, so once OnSetMyRankChk turns it off, later rows get
    /// false.
    /// </summary>
    bool rankChk = true;

    protected override void Start()
    {
        base.Start();

        // Subscribed before Invalidate so the first match during the initial fill already clears
        // rankChk.
        OnMyRank += OnSetMyRankChk;
        Invalidate();
    }

    public void SetData(CombatType combatType_)
    {
        combatType = combatType_;
    }

    public void OnButtonClick(GameObject button)
    {
        if (closeButton.gameObject == button)
        {
            fadeOutEffect(0.0f);
        }
    }

    private void Invalidate()
    {
        string tempTitle = null;

        switch (combatType)
        {
            case CombatType.Defence:
                {
                    tempTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardListDialogAbyssDungeonReward);
                }
                break;
            case CombatType.InfinityTower:
                {
                    tempTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardListDialogInfinityTowerReward);
                }
                break;
            case CombatType.FreeForAll:
                {
                    tempTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardListDialogFreeForAllReward);
                }
                break;
            case CombatType.EliteRaid:
                {
                    tempTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardListDialogEliteRaidReward);
                }
                break;
            case CombatType.GuildBattle:
                {
                    tempTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleWeekCompensation);
                }
                break;
            // Any other combat type has no reward list here: the dialog logs in the editor and
            // fades out without filling rows.
            default:
                {
                    Util.EditorLogWarning("Invalid combattype: " + combatType);
                    fadeOutEffect(0.0f);
                    return;
                }
        }

        titleLabel.text = tempTitle;

        List<RewardDesc> list = RewardDescTable.GetRewardListByCombatType(combatType);

        SetRenderers(list);
    }

    private void SetRenderers(List<RewardDesc> list)
    {
        if (rewardsRendererPrefab == null)
        {
            Util.EditorLogWarning("Invalid renderer");
            return;
        }

        if (list == null)
        {
            Util.EditorLogWarning("Invalid parameter");
            return;
        }

        // Renderers are added only for rows beyond the pool size, so existing ones are reused; a
        // clone that comes back null is logged but still added, which keeps indexes in line with
        // the list.
        for (int i = renderers.Count; i < list.Count; i++)
        {
            RewardDescRenderer clone = (RewardDescRenderer)NGUITools.AddChild(rendererContainer.gameObject, rewardsRendererPrefab.gameObject).GetComponent<RewardDescRenderer>();
            if (clone == null)
            {
                Util.EditorLogError("failed to addchild");
            }

            renderers.Add(clone);
        }

        // per stays -1 unless the player has a positive rank.
        int per = -1;
        int myRank = -1;
        int totalRank = 0;

        switch (combatType)
        {
            case CombatType.FreeForAll:
                {
                    myRank = Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.Ranking;
                    totalRank = Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.TotalUserCount;
                }
                break;
            case CombatType.InfinityTower:
                {
                    myRank = Engine.Instance.ChallengeModeDataManager.InfinityTowerData.Ranking;
                    totalRank = Engine.Instance.ChallengeModeDataManager.InfinityTowerData.TotalUserCount;
                }
                break;
            case CombatType.Defence:
                {
                    myRank = Engine.Instance.ChallengeModeDataManager.AbyssDungeonRankingInfo.Ranking;
                    totalRank = Engine.Instance.ChallengeModeDataManager.AbyssDungeonRankingInfo.TotalUserCount;
                }
                break;
            case CombatType.EliteRaid:
                {
                    myRank = Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.Ranking;
                    totalRank = Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TotalUserCount;
                }
                break;
            case CombatType.GuildBattle:
                {
                    myRank = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.Ranking;
                    totalRank = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TotalGuildCount;
                }
                break;
        }

        // Integer percentage of the whole field; for example rank 37 of 500 gives 3700 / 500 = 7,
        // so a ratio row with Min 0 and Max 10 contains it.
        if (myRank > 0)
            per = (int)Mathf.Floor(myRank * 100 / totalRank);


        for (int i = 0; i < list.Count; ++i)
        {
            // League rows compare against the absolute rank, and ratio rows compare against the
            // percentage.
            if (list[i].Reward_Formula == RewardDescTable.RewardFormulaType.PVPLeagueClass)
            {
                renderers[i].SetData(list[i], rankChk, myRank, OnMyRank);
            }
            else
            {
                renderers[i].SetData(list[i],rankChk,per, OnMyRank);
            }
            
        }
    }

    private void OnSetMyRankChk()
    {
        if (rankChk)
        {
            rankChk = false;
        }
    }
}
