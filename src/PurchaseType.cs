/*
 * Backed by byte, with explicit values 0 to 7 and None last at 7.
 */
using UnityEngine;

public enum PurchaseType : byte
{
    Gold = 0,
    Gem = 1,
    Cash = 2,
    HonorPoint = 3,
    Free = 4,
    GuildPoint = 5,
    Akkad = 6,
    None = 7
}
