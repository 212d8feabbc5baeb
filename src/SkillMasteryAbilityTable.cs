/*
 * Loads mastery ability rows from CSV into a static dictionary keyed by Mastery_ID and serves
 * lookups by that ID. SkillMasteryAbilityInfo is a plain mutable record filled once per row.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

public class SkillMasteryAbilityInfo
{
    public int Class_ID;
    public int Mastery_ID;
    public int BuffType_ID;
    public int BuffLevel_PerTT;
    public int BuffProbablity_PerTT;
    public BuffTarget Buff_Target;
    public FromBuffCondition From_BuffCondition;
    public int BuffRange;
    public BuffTargetMask BuffTarget_Mask;
}

public static class SkillMasteryAbilityTable
{
    /// <summary>
    /// An ID of -1 returns null without logging. Any other unknown ID logs an editor error and also
    /// returns null, so callers get null in both cases.
    /// </summary>
    public static SkillMasteryAbilityInfo GetSkillMasteryAbilityInfo(int id)
    {
        if (id == -1)
        {
            //마스터리 스킬ID는 default로 -1이니깐..
            return null;
        }

        SkillMasteryAbilityInfo value;
        if (m_skillMasteryAbility.TryGetValue(id, out value) == false)
        {
            Util.EditorLogError("Can not Find SkillMasteryAbility. MasteryID : " + id);
            return null;
        }

        return value;
    }

    #region Column names
    public static string[] ColumnNames
    {
        get
        {
            return new string[]
            {
                _ClassID,
                _MasteryID,
                _BuffTypeID,
                _BuffLevelPerTT,
                _BuffProbabilityPerTT,
                _BuffTarget,
                _FromBuffCondition,
                _BuffRange,
                _BuffTargetMsk,
            };
        }
    }

    private const string _ClassID = "ClassID";
    private const string _MasteryID = "Mastery_ID";
    private const string _BuffTypeID = "BuffTypeID";
    private const string _BuffLevelPerTT = "BuffLevelPerTT";
    private const string _BuffProbabilityPerTT = "BuffProbabilityPerTT";
    private const string _BuffTarget = "BuffTarget";
    private const string _FromBuffCondition = "FromBuffcondition";
    private const string _BuffRange = "BuffRange";
    private const string _BuffTargetMsk = "BuffTargetMask";
    #endregion
    
    /// <summary>
    /// Entries are only ever added, never removed here, so they last for the process.
    /// </summary>
    private static readonly Dictionary<int, SkillMasteryAbilityInfo>m_skillMasteryAbility =
        new Dictionary<int, SkillMasteryAbilityInfo>();

    /// <summary>
    /// ClassID, Mastery_ID and BuffTypeID are read with no fallback. The rest fall back to 0 for
    /// level, probability and range, From for target, Start for condition and BossMonster for the
    /// mask. Dictionary.Add throws on a Mastery_ID repeated within the table or across a second
    /// load.
    /// </summary>
    public static void LoadTable(Stream stream)
    {
        CSVData data = CSVLoader.Load(stream, ',');
        for(int i = 0; i < data.RowCount; ++i)
        {
            CSVRow rows = data.GetRow(i);

            // Read separately to serve as the key; the same column also fills the record's
            // Mastery_ID.
            int masteryID = rows.GetInt(_MasteryID);

            SkillMasteryAbilityInfo info = new SkillMasteryAbilityInfo()
            {
                Class_ID = rows.GetInt(_ClassID),
                Mastery_ID = rows.GetInt(_MasteryID),
                BuffType_ID = rows.GetInt(_BuffTypeID),
                BuffLevel_PerTT = rows.SafeGetInt(_BuffLevelPerTT, 0),
                BuffProbablity_PerTT = rows.SafeGetInt(_BuffProbabilityPerTT, 0),
                Buff_Target = rows.SafeGetEnum<BuffTarget>(_BuffTarget, BuffTarget.From),
                From_BuffCondition = rows.SafeGetEnum<FromBuffCondition>(_FromBuffCondition, FromBuffCondition.Start),
                BuffRange = rows.SafeGetInt(_BuffRange, 0),
                BuffTarget_Mask = rows.SafeGetEnum<BuffTargetMask>(_BuffTargetMsk, BuffTargetMask.BossMonster)
            };
            m_skillMasteryAbility.Add(masteryID, info);
        }
    }
}
