/*
 * Holds one public integer counter, m_count, and has no behavior of its own.
 */
using UnityEngine;

public class CompleteExtractCounter
{
    public int m_count;
}
