using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Picks targets among the creatures of the scene.</summary>
	public static class TargetFinder
	{
		/// <summary>How close a groggy enemy must be for a groggy attack.</summary>
		public const float GroggyTargetRange = 3f;

		/// <summary>
		/// The target of the scene nearest to the position within range that passes the filter, or
		/// null; with lessRadius the distance is to the target's edge. Of equally near ones the
		/// last listed wins.
		/// </summary>
		public static CreatureScript FindNearest(Vector3 from, float range, bool lessRadius, Func<CreatureScript, bool> filter)
		{
			if (Engine.Instance.CreatureRepository == null)
				return null;
			CreatureScript nearest = null;
			float nearestDistance = range;
			foreach (CreatureScript other in Engine.Instance.CreatureRepository.Targets)
			{
				if (!filter(other))
					continue;
				float distance = Vector3.Distance(from, other.Position);
				if (lessRadius)
					distance -= other.Radius;
				if (distance <= nearestDistance)
				{
					nearest = other;
					nearestDistance = distance;
				}
			}
			return nearest;
		}

		/// <summary>The nearest enemy of the creature within range that can be attacked, or null.</summary>
		public static CreatureScript FindNearestEnemy(CreatureScript creature, float range)
		{
			if (Util.IsNull(creature))
				return null;
			return FindNearest(creature.Position, range, true, other => creature.IsAttackable(other));
		}

		/// <summary>The nearest groggy enemy within GroggyTargetRange, with its kind of groggy.</summary>
		public static bool TryGetNearByGroggyTarget(CreatureScript creature, out CreatureScript target, out GroggyType groggyType)
		{
			target = null;
			groggyType = GroggyType.None;
			if (Util.IsNull(creature))
				return false;
			target = FindNearest(creature.Position, GroggyTargetRange, true, other => creature.IsAttackable(other) && other.GroggyType != GroggyType.None);
			if (target == null)
				return false;
			groggyType = target.GroggyType;
			return true;
		}
	}
}
