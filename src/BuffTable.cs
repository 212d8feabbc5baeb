using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Every buff type of the game, set on the data object of the scene; looked up by type id.
/// </summary>
public class BuffTable : MonoBehaviour
{
	public BuffData[] m_buffDatas = new BuffData[0];

	/// <summary>The buff of that type, or null.</summary>
	public BuffData GetBuffData(BuffTypeID typeID)
	{
		if (m_buffDatas == null)
			return null;
		for (int i = 0; i < m_buffDatas.Length; i++)
		{
			if (m_buffDatas[i] != null && m_buffDatas[i].m_buffTypeID == typeID.m_value)
				return m_buffDatas[i];
		}
		return null;
	}
}
