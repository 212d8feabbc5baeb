/*
 * Classifies how a creature was defeated. Blood shows for every type except GuardDefeat and
 * Freeze, and Knockback, Knockdown and FlyingDefeat count as knockdown deaths.
 */
using ServerLibrary.Packets;

using UnityEngine;
using Assets.Script.Engine;

public static class DefeatTypeHelper
{
    public static bool ShouldShowBlood(this DefeatType type)
    {
        if (DefeatType.GuardDefeat == type || DefeatType.Freeze == type)
        {
            return false;
        }

        return true;
    }


    public static bool IsDieKnockdown(this DefeatType type)
    {
        if (type == DefeatType.Knockback)
            return true;

        if (type == DefeatType.Knockdown)
            return true;

        if (type == DefeatType.FlyingDefeat)
            return true;

        return false;
    }
}
