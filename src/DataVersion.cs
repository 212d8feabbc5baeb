using UnityEngine;

/// <summary>The version of the game's data, set on an object of the start scene and sent at login.</summary>
public class DataVersion : MonoBehaviour
{
	public int Version;
}
