/*
 * Builds a fixed hall-of-fame ranking sample with five rankers, cheering turned off and a
 * three-entry speech list. GetTestData creates each entry through GetInfo and returns a new
 * TestData on every call, so nothing is shared between calls.
 */
using UnityEngine;
using ServerLibrary.Packets;

/// <summary>
/// Holds the ranker list, own entry, speech strings, rank type and cheer flag that GetTestData
/// fills.
/// </summary>
public class TestData
{
    public LastWeekTotalRankerInfo[] RankerInfoList;
    public LastWeekTotalRankerInfo MyRankInfo;
    public string[] SpeechInfoList;
    public RankType RankType;
    public bool EnableCheer;
}


public class TestDataManager : MonoBehaviour
{
    public static TestData GetTestData()
    {
        TestData testData = new TestData();

        LastWeekTotalRankerInfo info1 = GetInfo(UserID: 24, ClassID: 0, Ranking: 2, RankScore: 300, Level: 10, CheerCount: 100, UserName: "3008", CreatureName: "3008_1");
        // The own-rank entry is the same object as the second array element, so changing one
        // changes the other.
        testData.MyRankInfo = info1;

        string[] speechInfoList = new string[] { "1둥", "2등", "3등" };
        testData.SpeechInfoList = speechInfoList;

        LastWeekTotalRankerInfo info2 = GetInfo(UserID: 16, ClassID: 0, Ranking: 1, RankScore: 400, Level: 10, CheerCount: 100, UserName: "3000", CreatureName: "3000_1");
        LastWeekTotalRankerInfo info3 = GetInfo(UserID: 17, ClassID: 0, Ranking: 3, RankScore: 200, Level: 10, CheerCount: 100, UserName: "3001", CreatureName: "3001_1");
        LastWeekTotalRankerInfo info4 = GetInfo(UserID: 18, ClassID: 0, Ranking: 4, RankScore: 100, Level: 10, CheerCount: 100, UserName: "3002", CreatureName: "3002_1");
        LastWeekTotalRankerInfo info5 = GetInfo(UserID: 21, ClassID: 0, Ranking: 5, RankScore: 50, Level: 10, CheerCount: 100, UserName: "3007", CreatureName: "3007_1");

        // Ordered by Ranking 1 to 5, which puts the own entry (ranking 2, score 300) in second
        // place.
        LastWeekTotalRankerInfo[] infos = new LastWeekTotalRankerInfo[] { info2, info1, info3, info4, info5 };
        testData.RankerInfoList = infos;

        testData.RankType = RankType.HALL_OF_FAME;
        testData.EnableCheer = false;

        return testData;
    }

    /// <summary>
    /// Wraps the raw user and class numbers in their ID types; the other values go into the packet
    /// as given.
    /// </summary>
    private static LastWeekTotalRankerInfo GetInfo(int UserID, int ClassID, int Ranking, long RankScore, int Level, int CheerCount, string UserName, string CreatureName)
    {
        LastWeekTotalRankerInfo info = new LastWeekTotalRankerInfo()
        {
            UserID = new UserID(UserID),
            ClassID = new ClassID(ClassID),
            Ranking = Ranking,
            RankScore = RankScore,
            Level = Level,
            CheerCount = CheerCount,
            UserName = UserName,
            CreatureName = CreatureName
        };

        return info;
    }
}
