/*
 * Declares a networked interaction that can be forced by activator and count, or destroyed at
 * once.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

public interface ITriggerInteraction
{
	NetID NetID { get; }

	void ForceInteraction(CreatureScript activator, int interactionCount);

	void DestroyNow();
}
