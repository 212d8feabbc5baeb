/*
 * Ribbon kinds: None at 0, then Event, Hot and Mileage.
 */
using UnityEngine;

public enum ShopTabbuttonRibbonType
{
	None,
	Event,
	Hot,
	Mileage
}
