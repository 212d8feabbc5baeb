using UnityEngine;

/// <summary>
/// The bloom image effect of a camera; Options.EnableBloom switches it on and off.
/// </summary>
public class FactorialBloomScript : MonoBehaviour
{
}
