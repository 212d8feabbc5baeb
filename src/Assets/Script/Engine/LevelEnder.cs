/*
 * Holds the outcome of finishing a level, starting at Processing. Do sets Result to Success
 * whether or not the level is a combat level, and reads none of its other arguments.
 */
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    internal class LevelEnder
    {
        public LevelEnder()
        {
            Result = ResultType.Processing;
        }

        public ResultType Result { get; private set; }

        public enum ResultType
        {
            Processing,
            Success,
            Fail,
        }

        public void Do(MonoBehaviour mono, INetwork network, bool isCombatLevel, CombatType combatType, CreatureInfo playerInfo, CreatureScript player)
        {
            if (!isCombatLevel)
            {
                Result = ResultType.Success;

                return;
            }

            Result = ResultType.Success;
        }
    }
}
