/*
 * StackItem at 0 or Item at 1.
 */
using UnityEngine;

public enum ProducedRewardType
{
	StackItem,
	Item
}
