/*
 * Creature kinds in numeric bands: player-side from 0, monster ranks from 1000, other kinds at
 * each later thousand.
 */
namespace Assets.Script.Engine
{
    public enum CreatureType
    {
        Player,
        Friend,
        VillageNPC,
        Monster = 1000,
        SemiBossMonster,
        BossMonster,
        RaidBossMonster,
        ChapterBossMonster,
        Statue = 2000,
        GoldenToad = 3000,
        CrashObject = 4000,
		Tank = 5000,
    }
}
