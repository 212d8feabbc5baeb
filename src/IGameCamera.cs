/*
 * Declares a small camera contract: follow a creature, read the Y rotation and quake for a time.
 */
using Assets.Script.Engine;

public interface IGameCamera
{
	void SetTarget(CreatureScript creature);

	float GetRotationY();

	void Quake(float time);
}
