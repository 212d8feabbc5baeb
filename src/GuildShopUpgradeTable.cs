/*
 * Loads guild shop upgrade costs from a CSV into a static map keyed by grade, and answers lookups
 * by grade. When a grade repeats, the first row wins, and loading again adds only new grades while
 * keeping existing ones. An unknown grade gets a record with -1 in every field.
 */
using System.Collections.Generic;
using System.IO;

public class GuildShopUpgradeTable
{
    const string _Grade = "Grade";
    const string _GuildGold = "GuildGold";
    const string _Gem = "Gem";
    const string _Condition = "Condition";
    
    static Dictionary<int, UpgradeInfo> m_elements = new Dictionary<int, UpgradeInfo>();

    public struct UpgradeInfo {
        public int GuildGold;
        public int Gem;
        public int Condition;
    }

    /// <summary>
    /// Builds a new array on each call, listing the headers that Load reads.
    /// </summary>
    public static string[] ColumnNames {
        get { 
            return new [] {
                _Grade,
                _GuildGold,
                _Gem,
                _Condition,
            };
        }
    }
    
    public static void Load( Stream stream ) {
        var csvData = CSVLoader.Load( stream, ',' );			
        for ( int row = 0; row < csvData.RowCount; row++ ) {
            var csvRow = csvData.GetRow( row );
            var grade = csvRow.GetInt( _Grade );
            UpgradeInfo info;
            info = new UpgradeInfo();
            info.Gem = csvRow.GetInt( _Gem );
            info.GuildGold = csvRow.GetInt( _GuildGold );
            info.Condition = csvRow.GetInt( _Condition );
            
            if( !m_elements.ContainsKey( grade ) ) {
                m_elements.Add( grade, info );
            }
        }
    }
    
    
    public static UpgradeInfo GetUpgradeInfo( int grade ) {
        if( m_elements.ContainsKey( grade ) ) {
            return m_elements[ grade ];
        }
        // -1 in every field marks a missing grade, so callers can tell it apart from a real cost.
        return new UpgradeInfo() {
            Condition = -1,
            GuildGold = -1,
            Gem = -1
        };
    }

}
