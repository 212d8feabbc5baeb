/// <summary>
/// Four checks, start and end for vertical and horizontal lines, from 0 to 3.
/// </summary>
public enum SkillTreeLineObstacleCheck
{
	StartVertical,
	EndVertical,
	StartHorizon,
	EndHorizon,
}
