/*
 * Values run 0 to 6, and Legend aliases Legend_Equip, so both are 0.
 */
using UnityEngine;

public enum ProducedType
{
	Legend_Equip,
	Potion,
	Material,
	Guardian_Equip,
	Equip,
	Levelup_Stone,
	Gradeup_Stone,
	Legend = Legend_Equip
}
