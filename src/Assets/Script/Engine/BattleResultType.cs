/*
 * Names three battle outcomes: Win, Fail and Dead.
 */
namespace Assets.Script.Engine
{
    public enum BattleResultType
    {
        Win,
        Fail,
        Dead
    }
}
