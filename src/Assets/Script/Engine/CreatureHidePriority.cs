/*
 * Reasons a creature may be hidden, from Neutral as 0 to BySelfDestroy.
 */
namespace Assets.Script.Engine
{
    public enum CreatureHidePriority
    {
        Neutral,
        ByEffect,
        ByAttack,
        ByCasting,
        BySpawnCamera,
        BySelfDestroy
    }
}
