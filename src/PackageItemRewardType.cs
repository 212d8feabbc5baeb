/*
 * Reward kind: StackItem at 0 or Gacha at 1.
 */
using UnityEngine;

public enum PackageItemRewardType
{
	StackItem,
	Gacha
}
