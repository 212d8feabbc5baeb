/*
 * Extension predicates that sort combat modes into groups driving start-up UI, networking, PvP
 * handling, revival and tag play; each is a switch where unlisted modes fall to the default
 * answer.
 */
using ServerLibrary.Packets;
using Assets.Script.Engine;

public static class CombatTypeHelper
{
    public static bool ShouldInitUIAtStartUp(this CombatType type)
    {
        switch(type)
        {
            case CombatType.Normal:
            case CombatType.InfinityTower:
            case CombatType.WeekdayDungeon:
            case CombatType.Tutorial:
            case CombatType.ProofTower:
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// Lists the local modes and returns true for every other value, so a mode newly added to
    /// CombatType counts as network play until it is listed here. AsyncBattle is local here yet
    /// still counts as PvP.
    /// </summary>
    public static bool IsNetworkPlay(this CombatType type)
    {
        switch (type)
        {
            case CombatType.Normal:
            case CombatType.AsyncBattle:
            case CombatType.InfinityTower:
            case CombatType.WeekdayDungeon:
            case CombatType.Tutorial:
            case CombatType.ProofTower:
                return false;
            
            default:
                return true;
        }
    }

    
    public static bool IsPvpType(this CombatType type)
    {
        switch (type)
        {
            case CombatType.AsyncBattle:
            case CombatType.PvPLeague:
                return true;

            default:
                return false;
        }
    }


    /// <summary>
    /// Wider than IsPvpType by FreeForAll, which is also the only one of these three modes where
    /// revival is allowed.
    /// </summary>
    public static bool IsPlayerVSFightType(this CombatType type)
    {
        switch (type)
        {
            case CombatType.AsyncBattle:
            case CombatType.PvPLeague:
            case CombatType.FreeForAll:
                return true;

            default:
                return false;
        }
    }


    public static bool IsRevivePossible(this CombatType type)
    {
        switch (type)
        {
        case CombatType.Normal:
        case CombatType.Defence:
        case CombatType.InfinityTower:
        case CombatType.WeekdayDungeon:
        case CombatType.FreeForAll:
            return true;

        default:
            return false;
        }
    }


    /// <summary>
    /// Only ProofTower is a tag mode.
    /// </summary>
    public static bool IsTagType(this CombatType type)
    {
        switch(type)
        {
        case CombatType.ProofTower:
            return true;
        default:
            return false;
        }
    }
}
