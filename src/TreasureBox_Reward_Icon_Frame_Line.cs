/*
 * Numbering starts at 1, so small_item_01 to small_item_06 are 1 to 6 and the default 0 has no
 * name.
 */
using UnityEngine;

public enum TreasureBox_Reward_Icon_Frame_Line
{
    small_item_01 = 1,
    small_item_02,
    small_item_03,
    small_item_04,
    small_item_05,
    small_item_06
}
