/*
 * Caches one search for a nearby groggy target: Process runs TargetFinder and stores the target,
 * its groggy type and whether one was found, and Get returns those stored values until Process
 * runs again.
 */
namespace Assets.Script.Engine
{
    public class GroggyTargetFinder
    {
        private readonly CreatureScript m_creature;
        private CreatureScript m_target;
        private GroggyType m_groggyType;
        private bool m_groggyAvailable;

        public GroggyTargetFinder(CreatureScript creature)
        {
            this.m_creature = creature;
        }

        public void Process()
        {
            m_groggyAvailable = TargetFinder.TryGetNearByGroggyTarget(m_creature, out m_target, out m_groggyType);
        }

        /// <summary>
        /// Before the first Process call this yields a null target, the default GroggyType and
        /// false.
        /// </summary>
        public bool Get(out CreatureScript target, out GroggyType groggyType)
        {
            target = m_target;
            groggyType = m_groggyType;
            return m_groggyAvailable;
        }
    }
}
