/*
 * Scene kinds, with Combat at 0 and None last at 6.
 */
using UnityEngine;

public enum SceneLogicType
{
	Combat,
	Village,
	VillageBattle,
	Camp,
	Credit,
	PartyCamp,
	None
}
