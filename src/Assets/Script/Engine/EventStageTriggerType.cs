/*
 * Stage event triggers that switch combat on or off.
 */
namespace Assets.Script.Engine
{
    public enum EventStageTriggerType
    {
        ActivateCombat,
        DeactivateCombat
    }
}
