/*
 * Declares a receiver fired by an activator, trigger and event index, exposing its event names and
 * its once, disabled and activated flags.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

public interface IEventReceiver
{
	string Name { get; }

	NetID NetID { get; }

	void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex);

	string[] EventNames { get; }

	bool DoOnce { get; }

	bool Disabled { get; set; }

	bool Activated { get; }
}
