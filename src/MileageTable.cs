/*
 * Loads the mileage reward table from comma-separated data into a static dictionary keyed by
 * reward step and serves lookups from it. Each row becomes a MileageInfo holding the step,
 * required points, text, reward count and three reward type/value pairs. The dictionary is shared
 * by all callers, and Clear empties it.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// 마일리지 보상 클래스
/// </summary>

public class MileageTable
{
	#region Declaration

	const string _MileageRewardStep = "MileageRewardStep";
	const string _MileagePoint = "MileagePoint";
	const string _Desc = "Desc";
	const string _RewardCount = "RewardCount";
	/// <summary>
	/// Prefixes joined with an index from 0 to 2 in Load, giving column names such as MailType_0
	/// and Value_2.
	/// </summary>
	const string _MailType = "MailType_";
	const string _Value = "Value_";

	#endregion

	#region Class

	public class MileageInfo
	{
		/// <summary>
		/// 마일리지 전용 스텝
		/// </summary>
		public int m_mileageRewardStep;
		/// <summary>
		/// 마일리지 전용 포인트
		/// </summary>
		public int m_mileagePoint;
		/// <summary>
		/// 설명
		/// </summary>
		public string m_desc;
		/// <summary>
		/// 보상개수
		/// </summary>
		public int m_rewardCount;
		/// <summary>
		/// Parallel arrays: m_mailType[i] and m_value[i] describe the same reward, and Load always
		/// fills three of each.
		/// </summary>
		public RewardType[] m_mailType;
		public int[] m_value;

		public MileageInfo( int _mileageRewardStep, int _mileagePoint, string _desc, int _rewardCount, RewardType[] _mailType, int[] _value )
		{
			m_mileageRewardStep = _mileageRewardStep;
			m_mileagePoint = _mileagePoint;
			m_desc = _desc;
			m_rewardCount = _rewardCount;
			m_mailType = _mailType;
			m_value = _value;
		}

		public MileageInfo()
		{

		}
	}

	#endregion

	#region Members

	public static Dictionary<int, MileageInfo> m_elements = new Dictionary<int, MileageInfo>();

	//////////////////////////////////////////////////////////////////////////
	// 함수
	//////////////////////////////////////////////////////////////////////////

	public static void Load( Stream stream )
	{
		CSVData data = CSVLoader.Load( stream, ',' );
		for( int index = 0; index < data.RowCount; index++ )
		{
			CSVRow row = data.GetRow( index );
			int key = row.GetInt( _MileageRewardStep );
			#region 보상테이블
			// Reads exactly three reward columns for every row, whatever RewardCount says.
			int _count = 3;
			RewardType[] _type = new RewardType[_count];
			int[] _value = new int[_count];
			for( int i = 0; i < _count; i++ )
			{
				_type[i] = row.GetEnum<RewardType>( _MailType + i );
				_value[i] = row.GetInt( _Value + i );
			}
			#endregion
			MileageInfo info = new MileageInfo( row.GetInt( _MileageRewardStep ), row.GetInt( _MileagePoint ), row.GetString( _Desc ), row.GetInt( _RewardCount ), _type, _value );
			// Dictionary.Add throws on a duplicate key, so two rows with the same
			// MileageRewardStep, or a second Load without Clear, raise an exception.
			m_elements.Add( key, info );
		}
	}

	/// <summary>
	/// 마일리지 보상 가져오기
	/// </summary>
	/// <returns></returns>
	public static MileageInfo Get( int rewardStep )
	{
		MileageInfo info = new MileageInfo();
		bool find = m_elements.TryGetValue( rewardStep, out info );
		// An unknown step yields null rather than an empty MileageInfo.
		return find ? info : null;
	}

	/// <summary>
	/// 마일리지 보상 종류 갯수를 반환 합니다.
	/// </summary>
	/// <returns></returns>
	public static int MileageStepCount()
	{
		return m_elements.Count;
	}

	public static void Clear()
	{
		m_elements.Clear();
	}

	#endregion
}
