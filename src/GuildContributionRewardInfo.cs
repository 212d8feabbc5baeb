/*
 * Holds one guild contribution reward row: its ID, name, Min/Max values, box icon and a list of
 * typed rewards, which GuildContributionRewardTable fills with ValueCount entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Engine;

public class GuildContributionRewardInfo
{
    public class RewardInfo
    {
        public GuildContributionRewardType Reward_Type;
        public int Value;
        public string Icon;
    }


    public int ID;
    public string Name;
    public int Min;
    public int Max;
    public string BoxIcon;
    public int ValueCount;
    public List<RewardInfo> Rewardinfos = new List<RewardInfo>();
}
