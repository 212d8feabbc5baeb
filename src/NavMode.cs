/*
 * Navigation modes, in which Seize is 0 and so is the default.
 */
using UnityEngine;

public enum NavMode
{
	Seize,
	ByCreature,
	NoObstacleAvoidance,
	JustBelowBoss
}
