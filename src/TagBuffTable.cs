/*
 * Holds a serialized array of class-id pairs, each naming a buff type id, and looks an entry up by
 * an unordered pair of class ids.
 */
using UnityEngine;

public class TagBuffTable : MonoBehaviour {

	[System.Serializable]
	public class TagBuffData{
		public int classId0;
		public int classId1;
		public int buffTypeId;
	}

	public TagBuffData[] m_tagBuffDatas;

	public TagBuffData GetBuffData(int classId0, int classId1)
	{
		if(m_tagBuffDatas == null)
		{
			return null;
		}

		for(int a_ix = 0; a_ix < m_tagBuffDatas.Length; a_ix++)
		{
			TagBuffData a_buffData = m_tagBuffDatas[a_ix];
			if(a_buffData.classId0 == classId0 && a_buffData.classId1 == classId1)
			{
				return a_buffData;
			}

			// The pair matches in either order, so a query of (3, 7) also finds an entry stored as
			// classId0 = 7, classId1 = 3; the first matching entry wins.
			if(a_buffData.classId0 == classId1 && a_buffData.classId1 == classId0)
			{
				return a_buffData;
			}
		}

		return null;
	}
}
