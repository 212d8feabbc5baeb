/*
 * Sorts creature states into groups by plain comparison: four groggy kinds, two deep-sleep kinds,
 * four movement kinds and a ridable test.
 */
namespace Assets.Script.Engine
{
	/// <summary>Groups of creature states.</summary>
	public static class CreatureStateTypeHelper
	{
		public static bool IsGroggyState(CreatureStateType stateType)
		{
			return stateType == CreatureStateType.Groggy || stateType == CreatureStateType.GroggyDown
				|| stateType == CreatureStateType.Groggy2 || stateType == CreatureStateType.GroggyRaid;
		}

		public static bool IsDeepSleepState(CreatureStateType stateType)
		{
			return stateType == CreatureStateType.DeepSleep || stateType == CreatureStateType.TankDeepSleep;
		}

		public static bool IsMoveState(CreatureStateType stateType)
		{
			return stateType == CreatureStateType.MoveDirection || stateType == CreatureStateType.MoveToPosition
				|| stateType == CreatureStateType.Advance || stateType == CreatureStateType.Retreat;
		}

		/// <summary>A mount may be got on while it is groggy (knocked senseless).</summary>
		public static bool IsRidable(CreatureStateType stateType)
		{
			// Only plain Groggy counts. GroggyDown, Groggy2 and GroggyRaid pass IsGroggyState but
			// are not ridable.
			return stateType == CreatureStateType.Groggy;
		}
	}
}
