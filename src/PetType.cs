/*
 * None is 0, and the fourteen pets after it take 1 to 14.
 */
using UnityEngine;

public enum PetType
{
	None,
	Dog,
	Cat,
	Chick,
	Rabbit,
	Fox,
	Groot,
	Jermi,
	Kalisia,
	DevilTaur,
	StoneKnight,
	Surate,
	Drakiru,
	Narca,
	Rudolph
}
