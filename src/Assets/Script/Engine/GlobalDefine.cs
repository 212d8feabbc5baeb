/*
 * Shared engine constants: the player class count, shader names, two reserved camera target names,
 * integer scales for ratios, and a memory threshold.
 */
namespace Assets.Script.Engine
{
	public static class GlobalDefine
	{
		public const int PlayerClassCount = 3;

		public const string ObjectCutoffNoBranchShaderName = "RPG/Object/Object cutoff no branch(Transparent)";

		public const string ObjectGrassNoBranchShaderName = "RPG/Object/Object Grass no branch(Transparent)";

		public const string ObjectSignalCutoffShaderName = "RPG/Object/Object Signal cutoff(Transparent)";

		public const string SeeThroughShaderName = "RPG/Object/See though Object";

		public const string CreatureFlexibleShaderName = "RPG/Creature/Creature Flexible";

		public const string CreatureFlexible2ShaderName = "RPG/Creature/Creature Flexible2";

		public const string SeeThroughCreatureFlexible2ShaderName = "RPG/Creature/Creature Flexible2 Seethrough";

		public const string CreatureFlexibleDiffuseControlShaderName = "RPG/Creature/Creature Flexible Diffuse Control";

		public const string CreatureFlexible2DiffuseControlShaderName = "RPG/Creature/Creature Flexible2 Diffuse Control";

		public const string CreatureFlexibleNoDiffuseShaderName = "RPG/Creature/Creature Flexible No Diffuse";

		public const string BottomCameraTarget = "__BOTTOM__";

		public const string RootCameraTarget = "__ROOT__";

		/// <summary>
		/// Scale for per-ten-thousand ratios: a value of 2500 stands for 25%, since 2500 / 10000 =
		/// 0.25.
		/// </summary>
		public const int PerTenThousand = 10000;

		/// <summary>
		/// Scale for percentages: 30 / 100 gives 0.3.
		/// </summary>
		public const int Percent = 100;

		public const int LowMemoryThreshold = 1300;
	}
}
