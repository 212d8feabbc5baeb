/*
 * Trigger volume that calls Dismiss(1) on any other creature entering it. It ignores character
 * controllers, colliders not tagged Creature, objects without a CreatureScript, and the local
 * player's own creature.
 */
using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script
{
public class BermudaTriangleScript : MonoBehaviour
{
	void OnTriggerEnter( Collider other )
	{
        if( other is CharacterController )
            return;

        if( other.CompareTag( "Creature" ) == false )
            return;

		CreatureScript creature = other.GetComponent<CreatureScript>();

		if( Util.IsNull(creature) == true )
        {
            return;
        }

        if( creature.IsMySelf == true )
            return;

        creature.Dismiss(1);
	}
}
}
