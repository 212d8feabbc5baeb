/*
 * Precomputed BuffTargetMask values: All ORs the six flags into 63 (1+2+4+8+16+32), and None is
 * the empty mask 0.
 */
namespace Assets.Script.Engine
{
	public static class BuffTargetMaskValue
	{
		public const BuffTargetMask All = BuffTargetMask.Player | BuffTargetMask.Monster | BuffTargetMask.SemiBossMonster | BuffTargetMask.BossMonster | BuffTargetMask.RaidBossMonster | BuffTargetMask.ChapterBossMonster;

		public const BuffTargetMask None = (BuffTargetMask)0;
	}
}
