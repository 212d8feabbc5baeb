/*
 * Looks up a creature's groggy chance from fixed tables. The table is chosen by whether the hit is
 * a skill and whether the groggy type is GroggyDown, and the entry within it by creature type.
 */
using UnityEngine;
using Assets.Script.Engine;

public static class GroggyTable
{
    // { Monster, SemiBoss, Boss, RaidBoss, ChapterBoss, Player }
    private static int[] NGroggyDown = { 800, 0, 0, 0, 0, 950 };
    /// <summary>
    /// All seven entries are zero, so a non-skill hit with any groggy type other than GroggyDown
    /// yields 0 for every creature type.
    /// </summary>
    private static int[] NGroggy = new int[7];
    private static int[] SGroggyDown = { 8000, 4000, 3000, 0, 0, 8000 };
    private static int[] SGroggy = { 4000, 4000, 3000, 0, 0, 2000 };

    /// <summary>
    /// Example: a skill hit on a BossMonster asking for GroggyDown reads SGroggyDown[2], which is
    /// 3000.
    /// </summary>
    public static int GetGroggyManPercent(bool isSkill, CreatureType creatureType, GroggyType groggyType)
    {
        if (isSkill == false)
        {
            if (groggyType == GroggyType.GroggyDown)
                return GetGroggyManPercent(NGroggyDown, creatureType);
            return GetGroggyManPercent(NGroggy, creatureType);
        }
        if (groggyType == GroggyType.GroggyDown)
            return GetGroggyManPercent(SGroggyDown, creatureType);
        return GetGroggyManPercent(SGroggy, creatureType);
    }

    private static int GetGroggyManPercent(int[] table, CreatureType creatureType)
    {
        switch (creatureType)
        {
            case CreatureType.Monster: return table[0];
            case CreatureType.SemiBossMonster: return table[1];
            case CreatureType.BossMonster: return table[2];
            case CreatureType.RaidBossMonster: return table[3];
            case CreatureType.ChapterBossMonster: return table[4];
            case CreatureType.Player: return table[5];
            // Creature types outside the six listed yield 0.
            default: return 0;
        }
    }
}
