/*
 * Turns a GrownQueryFlag bit set into yes/no answers. Each test masks one bit and compares it
 * back, so a value with several bits set answers true for each of them.
 */
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
    public static class GrownQueryCheck
    {
        public static bool Mastered(GrownQueryFlag flag)
        {
            return (flag & GrownQueryFlag.Mastered) == GrownQueryFlag.Mastered;
        }

        public static bool Locked(GrownQueryFlag flag)
        {
            return (flag & GrownQueryFlag.Locked) == GrownQueryFlag.Locked;
        }

        public static bool NotEnoughSp(GrownQueryFlag flag)
        {
            return (flag & GrownQueryFlag.NotEnoughSp) == GrownQueryFlag.NotEnoughSp;
        }

        public static bool RequirePreMastered(GrownQueryFlag flag)
        {
            return (flag & GrownQueryFlag.RequirePreMastered) == GrownQueryFlag.RequirePreMastered;
        }

        /// <summary>
        /// True only when no bit is set, so any single flag makes mastering constrained.
        /// </summary>
        public static bool NoConstraintForMaster(GrownQueryFlag flag)
        {
            return flag == 0;
        }
    }
}
