using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A scene object known on the network by a NetID. m_netID holds the raw value, set in the scene
/// or by whoever spawns the object.
/// </summary>
public class NetIDScript : MonoBehaviour
{
	public int m_netID;

	public NetID NetID
	{
		get { return new NetID(m_netID); }
	}
}
