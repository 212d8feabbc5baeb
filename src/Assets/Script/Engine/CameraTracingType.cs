/*
 * Names camera tracing modes, from Off to following targets, teams or stage triggers.
 */
namespace Assets.Script.Engine
{
	public enum CameraTracingType
	{
		Off,
		TracingTarget,
		Enemy,
		MyTeam,
		All,
		StageTrigger
	}
}
