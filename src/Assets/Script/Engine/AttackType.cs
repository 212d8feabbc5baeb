/*
 * Names four attack kinds, separating counters and tag-striker skills from normal attacks and
 * skills.
 */
namespace Assets.Script.Engine
{
    public enum AttackType
    {
        Normal,
        Skill,
        Counter,
        TagStrikerSkill
    }
}
