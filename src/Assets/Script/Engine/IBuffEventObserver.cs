/*
 * Observer told when a buff is added, removed, about to time out, or tagged in or out; add and
 * tag-in pass the level.
 */
namespace Assets.Script.Engine
{
    public interface IBuffEventObserver
    {
        void AddBuff(BuffData buffData, int level, int currentGeneration, CreatureScript origin, int seedDamage);

        void RemoveBuff(BuffData buffData);

        void PrepareToTimeover(BuffData buffData);

        void TagIn(BuffData buffData, int level);

        void TagOut(BuffData buffData);
    }
}
