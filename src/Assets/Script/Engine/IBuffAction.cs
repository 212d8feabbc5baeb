/*
 * Exposes a buff action's action type and its integer buff type.
 */
namespace Assets.Script.Engine
{
    public interface IBuffAction
    {
        BuffActionType BuffActionType { get; }
        int BuffType { get; }
        
    }
}
