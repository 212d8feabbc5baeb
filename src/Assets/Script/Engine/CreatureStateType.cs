/*
 * Enumerates the states a creature can be in, from Null through spawning, movement, attacks and
 * hit reactions such as knockback and groggy variants, to death, revival, riding and sleep states.
 * Values are implicit from 0, so inserting a member shifts every later number.
 */
namespace Assets.Script.Engine
{
    public enum CreatureStateType
    {
        Null,
        Spawn,
        ClimbingSpawn,
        Stand,
        MoveDirection,
        MoveToPosition,
        Advance,
        Retreat,
        Jump,
        Turn,
        Attack,
        Defeat,
        Knockback,
        Knockdown,
        FlyingDefeat,
        GroggyDown,
        Groggy,
        Stun,
        Sticked,
        GuardDefeat,
        Dead,
        Freeze,
        GroggyRaid,
        Blocked,
        Guard,
        Revive,
        Falling,
        Acting,
        ChangeWeapon,
        SelectScene,
        Threaten,
        Victory,
        Lose,
        Riding,
        RidableGetOn,
        RidableGetOff,
        GuardCounter,
        Groggy2,
        GroggySkillFail,
        DeepSleep,
        InTheAir,
        ElectricShock,
		TankDeepSleep
    }
}
