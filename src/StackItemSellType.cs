/*
 * Backed by byte: GRADE is 0 and SINGLE is 1.
 */
using UnityEngine;

public enum StackItemSellType : byte
{
    GRADE,
    SINGLE
}
