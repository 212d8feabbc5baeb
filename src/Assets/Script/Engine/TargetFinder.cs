using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Picks targets among the creatures of the scene.</summary>
	public static class TargetFinder
	{
		/// <summary>How close a groggy enemy must be for a groggy attack.</summary>
		public const float GroggyTargetRange = 3f;

		/// <summary>The nearest enemy of the creature within range that can be attacked, or null.</summary>
		public static CreatureScript FindNearestEnemy(CreatureScript creature, float range)
		{
			if (Util.IsNull(creature) || Engine.Instance.CreatureRepository == null)
				return null;
			CreatureScript nearest = null;
			float nearestDistance = range;
			foreach (CreatureScript other in Engine.Instance.CreatureRepository.Targets)
			{
				if (!creature.IsAttackable(other))
					continue;
				float distance = Vector3.Distance(creature.Position, other.Position) - other.Radius;
				if (distance <= nearestDistance)
				{
					nearest = other;
					nearestDistance = distance;
				}
			}
			return nearest;
		}

		/// <summary>The nearest groggy enemy within GroggyTargetRange, with its kind of groggy.</summary>
		public static bool TryGetNearByGroggyTarget(CreatureScript creature, out CreatureScript target, out GroggyType groggyType)
		{
			target = null;
			groggyType = GroggyType.None;
			if (Util.IsNull(creature) || Engine.Instance.CreatureRepository == null)
				return false;
			float nearestDistance = GroggyTargetRange;
			foreach (CreatureScript other in Engine.Instance.CreatureRepository.Targets)
			{
				if (!creature.IsAttackable(other) || other.GroggyType == GroggyType.None)
					continue;
				float distance = Vector3.Distance(creature.Position, other.Position) - other.Radius;
				if (distance <= nearestDistance)
				{
					target = other;
					groggyType = other.GroggyType;
					nearestDistance = distance;
				}
			}
			return target != null;
		}
	}
}
