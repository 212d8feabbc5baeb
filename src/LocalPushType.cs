/*
 * Power-of-two values: TreasureBoxes 896 is 128+256+512, and Setting 991 is the sum of every value
 * except DefenceTicket 32.
 */
using UnityEngine;

public enum LocalPushType
{
	None,
	RestExp,
    StageTicket = 2,
    CoopTicket = 4,
    PvPLeagueTicket = 8,
    FreeForAllTicket = 16,
    DefenceTicket = 32,
    GuildBattleTicket = 64,
    TreasureBox01 = 128,
    TreasureBox02 = 256,
    TreasureBox03 = 512,
    TreasureBoxes = 896,
    Setting = 991
}
