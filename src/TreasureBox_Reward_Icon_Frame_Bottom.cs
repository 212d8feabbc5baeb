/*
 * Numbering starts at 1, so slot_item_01 to slot_item_06 are 1 to 6 and the default 0 has no name.
 */
using UnityEngine;

public enum TreasureBox_Reward_Icon_Frame_Bottom
{
    slot_item_01 = 1,
    slot_item_02,
    slot_item_03,
    slot_item_04,
    slot_item_05,
    slot_item_06
}
