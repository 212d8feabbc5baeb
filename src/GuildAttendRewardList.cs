/*
 * Holds one displayable reward slot: its type, amount and icon name.
 */
using UnityEngine;
using Assets.Script.Engine;

public class GuildAttendRewardList
{
    public int rewardValue;
    public GuildAttendRewardType rewardType;
    public string iconName;
}
