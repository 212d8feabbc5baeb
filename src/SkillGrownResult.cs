/*
 * A single member, Success, which is also the zero default.
 */
using UnityEngine;

public enum SkillGrownResult
{
	Success
}
