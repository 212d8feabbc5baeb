/*
 * Three package notice kinds with implicit values 0, 1 and 2.
 */
using UnityEngine;

public enum PackageCommonNoticeType
{
	GilgameshPackage,
	WarzRunePackage,
	SmithUpgradePackage
}
