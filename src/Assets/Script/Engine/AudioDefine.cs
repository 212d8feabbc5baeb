/*
 * Gathers six audio category names as string constants, so callers refer to each category through
 * one shared name.
 */
namespace Assets.Script.Engine
{
	public static class AudioDefine
	{
		public const string MusicCategory = "1_MUSIC";

		public const string EtcCategory = "1.ETC";

		public const string SfxCategory = "1_SFX";

		public const string VoiceCategory = "1_VOICE";

		public const string CharacterCategory = "2_CHARACTER";

		public const string ImpactCategory = "2_IMPACT";
	}
}
