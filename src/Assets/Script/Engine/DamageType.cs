/*
 * Damage types split into enemy and allie, critical and normal, plus Miss, EarnedPoint and Heal.
 */
namespace Assets.Script.Engine
{
    public enum DamageType
    {
        EnemyDamage,
        AllieDamage,
        EnemyCriticalDamage,
        AllieCriticalDamage,
        Miss,
        EarnedPoint,
        Heal
    }
}
