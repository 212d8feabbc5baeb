/*
 * Loads per-level guild war skill values from a CSV into a static list, one entry per row. Each
 * entry holds its level, the experience needed for the next level, and six values indexed by
 * condition type. GetValue reads one value and falls back to the first loaded row when the level
 * is missing. Load only appends, so loading twice without Clear duplicates rows, and Get then
 * returns the earlier copy.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

public class GuildWarFareSkillLevelTable
{
	public int Level;
	public int NextLevelExp;
	/// <summary>
	/// Sized for the six value columns Load reads; each slot is addressed by casting a condition
	/// type to int.
	/// </summary>
	public int[] Values = new int[6];

	const string _Level = "Level";
	const string _NextLevelExp = "NextLevelExp";
	const string _TankAttack_Value = "TankAttack_Value";
	const string _TankDefense_Value = "TankDefense_Value";
	const string _TankHP_Value = "TankHP_Value";
	const string _TankSpeed_Value = "TankSpeed_Value";
	const string _GateHP_Value = "GateHP_Value";
	const string _GateDefense_Value = "GateDefense_Value";	
	
	static readonly List<GuildWarFareSkillLevelTable> m_elements = new List<GuildWarFareSkillLevelTable>();
	
	
	public static void Load( Stream stream )
	{
		var csvData = CSVLoader.Load( stream, ',' );			
		for(int row=0; row < csvData.RowCount; row++) {
			CSVRow csvRow = csvData.GetRow( row );
			var e = new GuildWarFareSkillLevelTable();
			e.Level = csvRow.GetInt( _Level );
			e.NextLevelExp = csvRow.GetInt( _NextLevelExp );
			e.Values[(int)GuildWarFareSkillLevelConditionType.TankAttack] = csvRow.GetInt( _TankAttack_Value );
			e.Values[(int)GuildWarFareSkillLevelConditionType.TankDefense] = csvRow.GetInt( _TankDefense_Value );
			e.Values[(int)GuildWarFareSkillLevelConditionType.TankHP] = csvRow.GetInt( _TankHP_Value );
			e.Values[(int)GuildWarFareSkillLevelConditionType.TankSpeed] = csvRow.GetInt( _TankSpeed_Value );
			e.Values[(int)GuildWarFareSkillLevelConditionType.GateHP] = csvRow.GetInt( _GateHP_Value );
			e.Values[(int)GuildWarFareSkillLevelConditionType.GateDefense] = csvRow.GetInt( _GateDefense_Value );
			
			m_elements.Add(e);
		}
	}
	
	public static GuildWarFareSkillLevelTable Get( int level ) {
		// Linear search that returns the earliest loaded row with this level, or null.
		var element = m_elements.Find( it => it.Level == level );
		if( element == null ) {
			Util.EditorDebugModeLog( "Can not Find GuildWarFareSkillLevelTable : " + level);
			return null;
		}
		return element;
	}

	public static int GetValue( int level, GuildWarFareSkillLevelConditionType type ) {
		var element = Get(level);
		if (element == null) {
			// With nothing loaded, every value reads as 0.
			if( m_elements.Count == 0) {
					Util.EditorDebugModeLog( "Can not Find GuildWarFareSkillLevelTable(GetValue) : " + level);
					return 0;
			}
			// Falls back to the first row in load order. For example, asking for a missing level
			// 99 returns that type's value from row 0.
			element = m_elements[0];
		}

		return element.Values[(int)type];
	}

	public static void Clear() {
		m_elements.Clear();
	}
}
