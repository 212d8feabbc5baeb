/*
 * Map kinds take implicit values 0 to 17, with MidBoss last at 17, so inserting a member earlier
 * shifts every later number.
 */
using UnityEngine;

public enum MapType
{
    Normal,
    Mission,
    Boss,
    Raid,
    EliteBoss,
    Challenge,
    Sunday,
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Everyday,
    EliteRaid,
    EliteNormal,
    EliteNormalBoss,
	MidBoss
}
