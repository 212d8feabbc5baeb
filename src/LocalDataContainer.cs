/*
 * Keeps per-device settings and flags in static fields and saves them as a text file of key=value
 * lines under the application's persistent data path. LoadFormData reads the file once per process
 * and passes each split line to ReadArgument, which parses the value for its key into the matching
 * field. Public properties and SetSubClassID change fields in memory and raise one shared dirty
 * flag. SaveData rewrites the whole file only while that flag is set, then clears it. Load before
 * reading or setting values, because loading overwrites every field whose key is found in the
 * file.
 */
using UnityEngine;
using System;
using System.IO;
using Assets.Script.Engine;


public static class LocalDataContainer
{
    /// <summary>
    /// The string value of each constant, not its name, is the key written to and matched in the
    /// file. Changing a value leaves lines saved under the old key unrecognized, so that field
    /// keeps its default after loading.
    /// </summary>
    const string ExtremityGradeItemSellRecoard = "ExtremityGradeItemSellRecoard";
    const string Extremity2GradeItemSellRecoard = "Extremity2GradeItemSellRecoard";
    const string Extremity3GradeItemSellRecoard = "Extremity3GradeItemSellRecoard";
    const string PetMaxGradeItemSellRecoard = "PetMaxGradeItemSellRecoard";
    const string HeirEquipItemSellRecoardRecoard = "HeirEquipItemSellRecoardRecoard";
    /// <summary>
    /// The key text differs from the constant name, and files already on disk use the text shown
    /// here.
    /// </summary>
    const string GuestLoginToken = "GuestLoginID";

    /// <summary>
    /// Key for the stored intro-movie version, which is compared against LatestIntroMovieVersion.
    /// </summary>
    const string IntroMovieVersion = "IntroMovieVersion";

    /// <summary>
    /// Keys for the three event flags. The values are written as True or False and read back with
    /// bool.Parse.
    /// </summary>
    const string IsSentInstallEventString = "IsSentInstallEvent";
    const string IsSentTutorialStarEventtString = "IsSentTutorialStartEvent";
    const string IsSentTutorialCompleteEventString = "IsSentTutorialCompleteEvent";

    /// <summary>
    /// Keys for the login-state flags. The key text for IsLoggedOutString repeats a word, and
    /// existing files only match if that exact text stays.
    /// </summary>
    const string IsFacebookLogedinString = "IsFacebookLogedin";
    const string IsGoogleLogedinString = "IsGoogleLogedin";
    const string IsTwitterLogedinString = "IsTwitterLogedin";
    const string IsGamecenterIosLogedinString = "IsGamecenterIosLogedin";
    const string IsGuestLoggedInString = "IsGuestLoggedInString";
    const string IsLoggedOutString = "IsLoggedOutStringString";

    /// <summary>
    /// The first three analytics keys hold free text copied as is. The execute-version key is
    /// parsed as an int.
    /// </summary>
    const string AnalyticsInfoVersionString = "LogEventInfo_Version";
    const string AnalyticsInfoUnityVersionString = "LogEventInfo_UnityVersion";
    const string AnalyticsInfoOsVersionString = "LogEventInfo_OsVersion";
    const string AnalyticsInfoExecuteVersionString = "AnalyticsInfoExecuteVersion";

    const string ResearchDialogShow = "ResearchDialogShow";
    /// <summary>
    /// Stored as an int, with no day arithmetic done in this class.
    /// </summary>
    const string GuestLastLoginDay = "GuestLastLoginDay";

    /// <summary>
    /// FlatRateDialogShow and GrowthPackageShow store int day values, FlatRateDialogCount stores an
    /// int counter, and AutoClearNoticeShow stores a bool.
    /// </summary>
    const string FlatRateDialogShow = "FlatRateDialogShow";
    const string GrowthPackageShow = "GrowthPackageShow";
    const string FlatRateDialogCount = "FlatRateDialogShowCount";
    const string AutoClearNoticeShow = "AutoClearNoticeShow";

    /// <summary>
    /// Stored as a plain int and parsed with int.Parse on load.
    /// </summary>
    const string LocalPushOptionsString = "LocalPushOptions";

    const string UserIdString = "UserIdString";

    const string StorageMoveItem = "StorageMoveItem";

    const string IsVillage = "IsVillage";

    /// <summary>
    /// Notice-board keys: a long stamp, a free-text value, and a date string read and written
    /// through NotiBoardDontShowBootingDate.
    /// </summary>
    const string NotiBoardLastStampString = "NotiBoardLastStamp";
    const string NotiBoardCheckUrlString = "NotiBoardCheckUrl";
    const string NotiBoardDontShowBootingDateString = "NotiBoardDontShowBootingDate";

    /// <summary>
    /// Three free-text backup slots, each under its own key, stored without parsing.
    /// </summary>
    const string BackupGuildBattleMember1 = "BackupGuildBattleMember1";
    const string BackupGuildBattleMember2 = "BackupGuildBattleMember2";
    const string BackupGuildBattleMember3 = "BackupGuildBattleMember3";

    /// <summary>
    /// One key per element of m_subClassContainers. The digit suffix is the array index, so the six
    /// keys match the six slots.
    /// </summary>
    const string SubClassContainer0 = "SubClassContainer0";
    const string SubClassContainer1 = "SubClassContainer1";
    const string SubClassContainer2 = "SubClassContainer2";
    const string SubClassContainer3 = "SubClassContainer3";
    const string SubClassContainer4 = "SubClassContainer4";
    const string SubClassContainer5 = "SubClassContainer5";

    /// <summary>
    /// Four more free-text backup slots, saved and loaded like the guild battle slots.
    /// </summary>
    const string BackupStampHistory1 = "BackupStampHistory1";
    const string BackupStampHistory2 = "BackupStampHistory2";
    const string BackupStampHistory3 = "BackupStampHistory3";
    const string BackupStampHistory4 = "BackupStampHistory4";


    /// <summary>
    /// Target version for the intro movie. Raising it makes NeedPlayLatestIntroMovie return true
    /// again for any stored version below the new value.
    /// </summary>
    public const int LatestIntroMovieVersion = 1;
    /// <summary>
    /// Set at the start of LoadFormData, so later calls return at once, even if the first read
    /// stopped partway.
    /// </summary>
    private static bool m_loaded = false;
    /// <summary>
    /// Shared by all setters. SaveData writes the file only while this is true.
    /// </summary>
    private static bool m_dirtyFlag = false;

    /// <summary>
    /// Sell-record states default to HasSellRecoard.No until loaded or set. They are saved as enum
    /// names and parsed back with Enum.Parse.
    /// </summary>
    private static HasSellRecoard m_extremityGradeItemSellRecoard = HasSellRecoard.No;
    private static HasSellRecoard m_extremity2GradeItemSellRecoard = HasSellRecoard.No;
    private static HasSellRecoard m_extremity3GradeItemSellRecoard = HasSellRecoard.No;
    private static HasSellRecoard m_petMaxGradeItemSellRecoard = HasSellRecoard.No;
    private static HasSellRecoard m_heirEquipItemSellRecoard = HasSellRecoard.No;
    /// <summary>
    /// The defaults below stay in effect when the file is missing or a key is absent from it.
    /// </summary>
    private static bool m_isSentInstallEvent = false;
    private static bool m_isSentTutorialStartEvent = false;
    private static bool m_isSentTutorialCompleteEvent = false;
    private static bool m_isFacebookLogedin = false;
    private static bool m_isGoogleLogedin = false;
    private static bool m_isTwitterLogedin = false;
    private static bool m_isGamecenterIosLogedin = false;
    private static bool m_isGuestLoggedIn = false;
    private static bool m_isLoggedOut = false;
    private static bool m_researchDialogShow = false;
    private static string m_analyticsInfoVersion = string.Empty;
    private static string m_analyticsInfoUnityVersion = string.Empty;
    private static string m_analyticsInfoOsVersion = string.Empty;
    private static int m_analyticsInfoExecuteVersion = 0;
    private static int m_guestLastLoginDay = 0;
    private static int m_flatRateDialogShowDay = 0;
    private static int m_growthPackageShowDay = 0;
    private static int m_flatRateDialogCount = 0;
    private static bool m_autoClearNoticeShow = false;
    /// <summary>
    /// Used until a saved value is loaded or a new one is set.
    /// </summary>
    private static int m_localPushOptions = 991;
    private static long m_notiBoardLastStamp = 0;
    private static string m_notiBoardCheckUrl = string.Empty;
    private static string m_notiBoardDontShowBootingDate = string.Empty;

    /// <summary>
    /// The path is computed once, when the class is first used, and every load and save uses it.
    /// </summary>
    private static readonly string LocalDataContainerPath = Application.persistentDataPath + "/LocalDataContainer.dat";
    /// <summary>
    /// Saved under the key text GuestLoginID.
    /// </summary>
    private static string m_guestToken = string.Empty;
    private static int m_introMovieVersion = 0;
    private static long m_userID = 0;
    private static bool m_storageMoveItem = false;
    private static bool m_isVillage = false;

    private static string m_backupGuildBattleMember1 = string.Empty;
    private static string m_backupGuildBattleMember2 = string.Empty;
    private static string m_backupGuildBattleMember3 = string.Empty;

    /// <summary>
    /// Six slots indexed by a main ID. The static constructor fills them with -1, which
    /// GetSubClassID also returns for a main ID of -1.
    /// </summary>
    private static int[] m_subClassContainers = new int[6];

    private static string m_backupStampHistory1 = string.Empty;
    private static string m_backupStampHistory2 = string.Empty;
    private static string m_backupStampHistory3 = string.Empty;
    private static string m_backupStampHistory4 = string.Empty;

    /// <summary>
    /// Runs before the class is first used, so a slot with no saved entry reads as -1 rather than
    /// 0.
    /// </summary>
    static LocalDataContainer()
    {
        for (int i = 0; i < m_subClassContainers.Length; ++i)
        {
            m_subClassContainers[i] = -1;
        }
    }

    /// <summary>
    /// ReadArgument assigns this through the property rather than the field, so loading a file that
    /// holds this key leaves the dirty flag set and the next SaveData rewrites the file.
    /// </summary>
    public static HasSellRecoard ExtremityGradeItemSellRecoardState
    {
        get
        {
            return m_extremityGradeItemSellRecoard;
        }

        // Marks the data dirty even when the value is unchanged, so any assignment makes the next
        // SaveData write. The same holds for the other sell-record setters below.
        set
        {
            m_extremityGradeItemSellRecoard = value;
            m_dirtyFlag = true;
        }
    }

    /// <summary>
    /// Loaded through this property as well, so its key also sets the dirty flag during
    /// LoadFormData.
    /// </summary>
    public static HasSellRecoard Extremity2GradeItemSellRecoardState
    {
        get
        {
            return m_extremity2GradeItemSellRecoard;
        }

        set
        {
            m_extremity2GradeItemSellRecoard = value;
            m_dirtyFlag = true;
        }
    }

    /// <summary>
    /// Same load path as the other sell-record properties. An unknown enum name in the file throws
    /// inside LoadFormData's loop.
    /// </summary>
    public static HasSellRecoard Extremity3GradeItemSellRecoardState
    {
        get
        {
            return m_extremity3GradeItemSellRecoard;
        }

        set
        {
            m_extremity3GradeItemSellRecoard = value;
            m_dirtyFlag = true;
        }
    }

    /// <summary>
    /// Backs m_petMaxGradeItemSellRecoard and is loaded through its setter, like the extremity
    /// records.
    /// </summary>
    public static HasSellRecoard PetMaxGradeItemSellRecoardState
    {
        get
        {
            return m_petMaxGradeItemSellRecoard;
        }

        set
        {
            m_petMaxGradeItemSellRecoard = value;
            m_dirtyFlag = true;
        }
    }

    /// <summary>
    /// Backs m_heirEquipItemSellRecoard, which is saved under the HeirEquipItemSellRecoardRecoard
    /// key.
    /// </summary>
    public static HasSellRecoard HeirEquipItemSellRecoardRecoardState
    {
        get
        {
            return m_heirEquipItemSellRecoard;
        }

        set
        {
            m_heirEquipItemSellRecoard = value;
            m_dirtyFlag = true;
        }
    }

    public static bool AutoClearNoticeShowState
    {
        get
        {
            return m_autoClearNoticeShow;
        }

        set
        {
            // Comparing before assigning means that assigning the same value again leaves the
            // dirty flag alone. Most setters below follow this pattern.
            if (m_autoClearNoticeShow != value)
            {
                m_autoClearNoticeShow = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// True while the stored version is below LatestIntroMovieVersion. With the default of 0 and a
    /// constant of 1, it returns true until LatestIntroMovieWasPlayed stores 1.
    /// </summary>
    public static bool NeedPlayLatestIntroMovie()
    {
        return m_introMovieVersion < LatestIntroMovieVersion;
    }

    /// <summary>
    /// Records the current version and saves at once. The dirty flag must be set first, because
    /// SaveData returns without writing when it is false.
    /// </summary>
    public static void LatestIntroMovieWasPlayed()
    {
        m_introMovieVersion = LatestIntroMovieVersion;
        m_dirtyFlag = true;

        SaveData();
    }

    /// <summary>
    /// ReadArgument writes the backing field directly, so loading this flag does not mark the data
    /// dirty. The same holds for the other properties below, apart from the sell records.
    /// </summary>
    public static bool IsSentInstallEvent
    {
        get
        {
            return m_isSentInstallEvent;
        }

        set
        {
            if (m_isSentInstallEvent != value)
            {
                m_isSentInstallEvent = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Saved under the key text IsSentTutorialStartEvent, which is the value of
    /// IsSentTutorialStarEventtString.
    /// </summary>
    public static bool IsSentTutorialStartEvent
    {
        get
        {
            return m_isSentTutorialStartEvent;
        }

        set
        {
            if (m_isSentTutorialStartEvent != value)
            {
                m_isSentTutorialStartEvent = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool IsSentTutorialCompleteEvent
    {
        get
        {
            return m_isSentTutorialCompleteEvent;
        }

        set
        {
            if (m_isSentTutorialCompleteEvent != value)
            {
                m_isSentTutorialCompleteEvent = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// The login flags are independent bools, and nothing here keeps more than one of them from
    /// being true.
    /// </summary>
    public static bool IsFacebookLogedin
    {
        get
        {
            return m_isFacebookLogedin;
        }

        set
        {
            if (m_isFacebookLogedin != value)
            {
                m_isFacebookLogedin = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool IsGoogleLogedin
    {
        get
        {
            return m_isGoogleLogedin;
        }

        set
        {
            if (m_isGoogleLogedin != value)
            {
                m_isGoogleLogedin = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool IsGamecenterIosLogedin
    {
        get
        {
            return m_isGamecenterIosLogedin;
        }

        set
        {
            if (m_isGamecenterIosLogedin != value)
            {
                m_isGamecenterIosLogedin = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool IsTwitterLogedin
    {
        get
        {
            return m_isTwitterLogedin;
        }

        set
        {
            if (m_isTwitterLogedin != value)
            {
                m_isTwitterLogedin = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool IsGuestLoggedIn
    {
        get
        {
            return m_isGuestLoggedIn;
        }


        set
        {
            if (m_isGuestLoggedIn != value)
            {
                m_isGuestLoggedIn = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Saved under the key text IsLoggedOutStringString.
    /// </summary>
    public static bool IsLoggedOut
    {
        get
        {
            return m_isLoggedOut;
        }

        set
        {
            if (m_isLoggedOut != value)
            {
                m_isLoggedOut = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool ResearchDialogShowState
    {
        get
        {
            return m_researchDialogShow;
        }

        set
        {
            if (m_researchDialogShow != value)
            {
                m_researchDialogShow = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Strings compare by value, so assigning equal text leaves the flag unchanged. A null value is
    /// written as an empty value and reads back as an empty string.
    /// </summary>
    public static string AnalyticsInfoVersion
    {
        get
        {
            return m_analyticsInfoVersion;
        }

        set
        {
            if (m_analyticsInfoVersion != value)
            {
                m_analyticsInfoVersion = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string AnalyticsInfoUnityVersion
    {
        get
        {
            return m_analyticsInfoUnityVersion;
        }

        set
        {
            if (m_analyticsInfoUnityVersion != value)
            {
                m_analyticsInfoUnityVersion = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string AnalyticsInfoOsVersion
    {
        get
        {
            return m_analyticsInfoOsVersion;
        }

        set
        {
            if (m_analyticsInfoOsVersion != value)
            {
                m_analyticsInfoOsVersion = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Parsed with int.Parse on load, so a non-numeric saved value throws and ends the load.
    /// </summary>
    public static int AnalyticsInfoExecuteVersion
    {
        get
        {
            return m_analyticsInfoExecuteVersion;
        }

        set
        {
            if (m_analyticsInfoExecuteVersion != value)
            {
                m_analyticsInfoExecuteVersion = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Plain int storage. Any meaning of a day number is decided by callers.
    /// </summary>
    public static int GuestLoginDay
    {
        get
        {
            return m_guestLastLoginDay;
        }
        set
        {
            if (m_guestLastLoginDay != value)
            {
                m_guestLastLoginDay = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static int FlatRateDialogShowDay
    {
        get
        {
            return m_flatRateDialogShowDay;
        }
        set
        {
            if (m_flatRateDialogShowDay != value)
            {
                m_flatRateDialogShowDay = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// A counter stored as an int, with no range check here.
    /// </summary>
    public static int FlatRateDialogShowCount
    {
        get
        {
            return m_flatRateDialogCount;
        }
        set
        {
            if (m_flatRateDialogCount != value)
            {
                m_flatRateDialogCount = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static int GrowthPackageDialogShowDay
    {
        get
        {
            return m_growthPackageShowDay;
        }
        set
        {
            if (m_growthPackageShowDay != value)
            {
                m_growthPackageShowDay = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Parsed back as an int. The default applies until a value is loaded or set.
    /// </summary>
    public static int LocalPushOptions
    {
        get
        {
            return m_localPushOptions;
        }
        set
        {
            if (m_localPushOptions != value)
            {
                m_localPushOptions = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static bool StorageMoveState
    {
        get
        {
            return m_storageMoveItem;
        }
        set
        {
            if (m_storageMoveItem != value)
            {
                m_storageMoveItem = value;
                m_dirtyFlag = true;
            }
        }
    }
    public static bool IsVillageState
    {
        get
        {
            return m_isVillage;
        }
        set
        {
            if (m_isVillage != value)
            {
                m_isVillage = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Free text written after the '=' unchanged. Because LoadFormData splits only at the first
    /// '=', text that contains '=' reads back whole.
    /// </summary>
    public static string BackupGuildBattleMemberData1
    {
        get
        {
            return m_backupGuildBattleMember1;
        }
        set
        {
            if (m_backupGuildBattleMember1 != value)
            {
                m_backupGuildBattleMember1 = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string BackupGuildBattleMemberData2
    {
        get
        {
            return m_backupGuildBattleMember2;
        }
        set
        {
            if (m_backupGuildBattleMember2 != value)
            {
                m_backupGuildBattleMember2 = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string BackupGuildBattleMemberData3
    {
        get
        {
            return m_backupGuildBattleMember3;
        }
        set
        {
            if (m_backupGuildBattleMember3 != value)
            {
                m_backupGuildBattleMember3 = value;
                m_dirtyFlag = true;
            }
        }
    }


    /// <summary>
    /// Stored and loaded as raw text, like the guild battle backup slots.
    /// </summary>
    public static string BackupStampHistoryData1
    {
        get
        {
            return m_backupStampHistory1;
        }
        set
        {
            if (m_backupStampHistory1 != value)
            {
                m_backupStampHistory1 = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string BackupStampHistoryData2
    {
        get
        {
            return m_backupStampHistory2;
        }
        set
        {
            if (m_backupStampHistory2 != value)
            {
                m_backupStampHistory2 = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string BackupStampHistoryData3
    {
        get
        {
            return m_backupStampHistory3;
        }
        set
        {
            if (m_backupStampHistory3 != value)
            {
                m_backupStampHistory3 = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static string BackupStampHistoryData4
    {
        get
        {
            return m_backupStampHistory4;
        }
        set
        {
            if (m_backupStampHistory4 != value)
            {
                m_backupStampHistory4 = value;
                m_dirtyFlag = true;
            }
        }
    }



    /// <summary>
    /// Stored as a long and parsed with long.Parse on load.
    /// </summary>
    public static long NotiBoardLastStamp
    {
        get
        {
            return m_notiBoardLastStamp;
        }
        set
        {
            if (m_notiBoardLastStamp != value)
            {
                m_notiBoardLastStamp = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Free text, kept exactly as read from the file.
    /// </summary>
    public static string NotiBoardCheckUrl
    {
        get
        {
            return m_notiBoardCheckUrl;
        }
        set
        {
            if (m_notiBoardCheckUrl != value)
            {
                m_notiBoardCheckUrl = value;
                m_dirtyFlag = true;
            }
        }
    }

    public static DateTime NotiBoardDontShowBootingDate
    {
        get
        {
            DateTime dt;
            // TryParse uses the current culture to read the long date text that the setter wrote.
            // An empty or unreadable value yields DateTime.MinValue instead of throwing.
            if (DateTime.TryParse(m_notiBoardDontShowBootingDate, out dt))
            {
                return dt;
            }
            else
            {
                return DateTime.MinValue;
            }
        }
        set
        {
            // ToLongDateString keeps only the date, in the current culture's long format, so a
            // value with a time of day reads back as midnight of that day. The setter always marks
            // the data dirty.
            m_notiBoardDontShowBootingDate = value.ToLongDateString();
            m_dirtyFlag = true;
        }
    }

    /// <summary>
    /// Reads the saved file into the static fields once per process. The values are only visible to
    /// callers after this has run.
    /// </summary>
    public static void LoadFormData()
    {
        // Later calls do nothing, so a file changed on disk after the first load is not read
        // again.
        if (m_loaded)
            return;

        // Set before reading, so a failed read is not retried on the next call.
        m_loaded = true;

        Stream s = null;

        try
        {
            // A missing file is not an error, and all fields keep their defaults.
            if (System.IO.File.Exists(LocalDataContainerPath))
            {
                s = File.OpenRead(LocalDataContainerPath);
                var reader = new StreamReader(s);

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Split with a count of 2 cuts only at the first '=', so "Key=a=b" gives key
                    // "Key" and value "a=b". A line without '=' gives one part, and ReadArgument
                    // ignores it.
                    string[] args = line.Split("=".ToCharArray(), 2);
                    // A parse error thrown here leaves the loop, so lines after the bad one are
                    // not read. Fields already set from earlier lines keep their new values.
                    ReadArgument(args);
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions are only logged. The method returns normally and m_loaded stays true.
            Util.DevLog("load options exception:" + e.Message);
        }
        finally
        {
            if (s != null)
            {
                // Closing the underlying stream in finally releases the file whether reading ended
                // normally or by an exception.
                s.Close();
            }
        }
    }

    /// <summary>
    /// Copied straight from the file on load, without parsing.
    /// </summary>
    public static string GuestLoginTokenValue
    {
        get
        {
            return m_guestToken;
        }
        set 
        {
            if (m_guestToken != value)
            {
                m_guestToken = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Stored as a long and parsed with long.Parse on load.
    /// </summary>
    public static long UserID
    {
        get
        {
            return m_userID;
        }
        set
        {
            if (m_userID != value)
            {
                m_userID = value;
                m_dirtyFlag = true;
            }
        }
    }

    /// <summary>
    /// Returns the saved subclass for a main ID. A main ID of -1 returns -1 directly, and any other
    /// ID outside 0 to 5 throws IndexOutOfRangeException. For example, after SetSubClassID(2, 7),
    /// GetSubClassID(2) returns 7.
    /// </summary>
    public static int GetSubClassID(int classID)
    {
        if (classID == -1) { return -1; }

        return m_subClassContainers[classID];
    }

    /// <summary>
    /// There is no range check, so mainID must be 0 to 5 or the indexing throws. Every call marks
    /// the data dirty, even when the slot already holds subID.
    /// </summary>
    public static void SetSubClassID(int mainID, int subID)
    {
        m_subClassContainers[mainID] = subID;
        m_dirtyFlag = true;
    }

    /// <summary>
    /// Applies one split line to its field. args must hold exactly a key and a value, otherwise
    /// nothing happens. Unknown keys fall through the switch and are ignored, and when a key
    /// appears twice the later line wins.
    /// </summary>
    static void ReadArgument(string[] args)
    {
        if (args.Length != 2)
            return;

        // Keys match exactly and case-sensitively. The case labels are the key constants, so two
        // constants with the same text would not compile.
        switch (args[0])
        {
            case ExtremityGradeItemSellRecoard:
                {
                    // Enum.Parse takes the name that SaveData wrote. An unknown name throws and
                    // stops LoadFormData's loop.
                    ExtremityGradeItemSellRecoardState = (HasSellRecoard)Enum.Parse(typeof(HasSellRecoard), args[1]);
                }
                break;
            case Extremity2GradeItemSellRecoard:
                {
                    Extremity2GradeItemSellRecoardState = (HasSellRecoard)Enum.Parse(typeof(HasSellRecoard), args[1]);
                }
                break;
            case Extremity3GradeItemSellRecoard:
                {
                    Extremity3GradeItemSellRecoardState = (HasSellRecoard)Enum.Parse(typeof(HasSellRecoard), args[1]);
                }
                break;
            case PetMaxGradeItemSellRecoard:
                {
                    PetMaxGradeItemSellRecoardState = (HasSellRecoard)Enum.Parse(typeof(HasSellRecoard), args[1]);
                }
                break;
            case HeirEquipItemSellRecoardRecoard:
                {
                    HeirEquipItemSellRecoardRecoardState = (HasSellRecoard)Enum.Parse(typeof(HasSellRecoard), args[1]);
                }
                break;
            case GuestLoginToken:
                {
                    // String values are stored as read, including an empty string from a line such
                    // as "GuestLoginID=".
                    m_guestToken = args[1];
                }
                break;
            case IntroMovieVersion:
                {
                    // int.Parse throws on empty or non-numeric text, which ends the load.
                    m_introMovieVersion = int.Parse(args[1]);
                }
                break;
            case IsSentInstallEventString:
                {
                    // bool.Parse accepts the True and False that SaveData writes, ignoring case.
                    // Any other text throws.
                    m_isSentInstallEvent = bool.Parse(args[1]);
                }
                break;
            case IsSentTutorialStarEventtString:
                {
                    m_isSentTutorialStartEvent = bool.Parse(args[1]);
                }
                break;
            case IsSentTutorialCompleteEventString:
                {
                    m_isSentTutorialCompleteEvent = bool.Parse(args[1]);
                }
                break;
            case IsFacebookLogedinString:
                {
                    m_isFacebookLogedin = bool.Parse(args[1]);
                }
                break;
            case IsGoogleLogedinString:
                {
                    m_isGoogleLogedin = bool.Parse(args[1]);
                }
                break;
            case IsTwitterLogedinString:
                {
                    m_isTwitterLogedin = bool.Parse(args[1]);
                }
                break;
            case IsGamecenterIosLogedinString:
                {
                    m_isGamecenterIosLogedin = bool.Parse(args[1]);
                }
                break;
            case IsGuestLoggedInString:
                {
                    m_isGuestLoggedIn = bool.Parse(args[1]);
                }
                break;
            case IsLoggedOutString:
                {
                    m_isLoggedOut = bool.Parse(args[1]);
                }
                break;
            case ResearchDialogShow:
                {
                    m_researchDialogShow = bool.Parse(args[1]);
                }
                break;
            case AnalyticsInfoVersionString:
                {
                    // Copied as is. An empty value leaves this as an empty string.
                    m_analyticsInfoVersion = args[1];
                }
                break;
            case AnalyticsInfoUnityVersionString:
                {
                    m_analyticsInfoUnityVersion = args[1];
                }
                break;
            case AnalyticsInfoOsVersionString:
                {
                    m_analyticsInfoOsVersion = args[1];
                }
                break;
            case AnalyticsInfoExecuteVersionString:
                {
                    // Parsed as an int, so only numeric text is accepted.
                    m_analyticsInfoExecuteVersion = int.Parse(args[1]);
                }
                break;
            case GuestLastLoginDay:
                {
                    m_guestLastLoginDay = int.Parse(args[1]);
                }
                break;
            case FlatRateDialogShow:
                {
                    m_flatRateDialogShowDay = int.Parse(args[1]);
                }
                break;
            case GrowthPackageShow:
                {
                    m_growthPackageShowDay = int.Parse(args[1]);
                }
                break;
            case FlatRateDialogCount:
                {
                    m_flatRateDialogCount = int.Parse(args[1]);
                }
                break;
            case AutoClearNoticeShow:
                {
                    m_autoClearNoticeShow = bool.Parse(args[1]);
                }
                break;

            case LocalPushOptionsString:
                {
                    m_localPushOptions = int.Parse(args[1]);
                }
                break;

            case UserIdString:
                {
                    // long.Parse, so the full 64-bit range round-trips through the file.
                    m_userID = long.Parse(args[1]);
                }
                break;

            case StorageMoveItem:
                {
                    m_storageMoveItem = bool.Parse(args[1]);
                }
                break;

            case IsVillage:
                {
                    m_isVillage = bool.Parse(args[1]);
                }
                break;

            case NotiBoardLastStampString:
                {
                    m_notiBoardLastStamp = long.Parse(args[1]);
                }
                break;

            case NotiBoardCheckUrlString:
                {
                    m_notiBoardCheckUrl = args[1];
                }
                break;

            case NotiBoardDontShowBootingDateString:
                {
                    // Kept as raw text here and parsed only when NotiBoardDontShowBootingDate is
                    // read.
                    m_notiBoardDontShowBootingDate = args[1];
                }
                break;

            case BackupGuildBattleMember1:
                {
                    m_backupGuildBattleMember1 = args[1];
                }
                break;

            case BackupGuildBattleMember2:
                {
                    m_backupGuildBattleMember2 = args[1];
                }
                break;

            case BackupGuildBattleMember3:
                {
                    m_backupGuildBattleMember3 = args[1];
                }
                break;

            case SubClassContainer0:
                {
                    // Parsed values are not range-checked, and any int read here is what
                    // GetSubClassID later returns for index 0.
                    m_subClassContainers[0] = int.Parse(args[1]);
                }
                break;

            case SubClassContainer1:
                {
                    m_subClassContainers[1] = int.Parse(args[1]);
                }
                break;

            case SubClassContainer2:
                {
                    m_subClassContainers[2] = int.Parse(args[1]);
                }
                break;

            case SubClassContainer3:
                {
                    m_subClassContainers[3] = int.Parse(args[1]);
                }
                break;

            case SubClassContainer4:
                {
                    m_subClassContainers[4] = int.Parse(args[1]);
                }
                break;

            case SubClassContainer5:
                {
                    m_subClassContainers[5] = int.Parse(args[1]);
                }
                break;

            case BackupStampHistory1:
                {
                    m_backupStampHistory1 = args[1];
                }
                break;

            case BackupStampHistory2:
                {
                    m_backupStampHistory2 = args[1];
                }
                break;

            case BackupStampHistory3:
                {
                    m_backupStampHistory3 = args[1];
                }
                break;

            case BackupStampHistory4:
                {
                    m_backupStampHistory4 = args[1];
                }
                break;

        }
    }
    /// <summary>
    /// Writes every field as a Key=value line, replacing the whole file, but only when something is
    /// marked dirty. Setters do not save by themselves, so this must be called after changes. No
    /// exception handling is done here, so file errors reach the caller.
    /// </summary>
    public static void SaveData()
    {
        if (!m_dirtyFlag)
            return;

        // Reset here, so the next call returns early unless a setter changes something again.
        m_dirtyFlag = false;
        // File.Create truncates any existing file, so each save writes a full set of lines rather
        // than appending.
        using (var stream = File.Create(LocalDataContainerPath))
        using (var writer = new StreamWriter(stream))
        {
            // Enum fields are formatted as their names, which matches the Enum.Parse in
            // ReadArgument.
            writer.WriteLine("{0}={1}", ExtremityGradeItemSellRecoard, m_extremityGradeItemSellRecoard);
            writer.WriteLine("{0}={1}", Extremity2GradeItemSellRecoard, m_extremity2GradeItemSellRecoard);
            writer.WriteLine("{0}={1}", Extremity3GradeItemSellRecoard, m_extremity3GradeItemSellRecoard);
            writer.WriteLine("{0}={1}", PetMaxGradeItemSellRecoard, m_petMaxGradeItemSellRecoard);
            writer.WriteLine("{0}={1}", HeirEquipItemSellRecoardRecoard, m_heirEquipItemSellRecoard);
            writer.WriteLine("{0}={1}", GuestLoginToken, m_guestToken);
            writer.WriteLine("{0}={1}", IntroMovieVersion, m_introMovieVersion);

            // These lines read through the public getters, which return the same backing fields.
            writer.WriteLine("{0}={1}", IsSentInstallEventString, IsSentInstallEvent);
            writer.WriteLine("{0}={1}", IsSentTutorialStarEventtString, IsSentTutorialStartEvent);
            writer.WriteLine("{0}={1}", IsSentTutorialCompleteEventString, IsSentTutorialCompleteEvent);
            writer.WriteLine("{0}={1}", IsFacebookLogedinString, IsFacebookLogedin);
            writer.WriteLine("{0}={1}", IsGoogleLogedinString, IsGoogleLogedin);
            writer.WriteLine("{0}={1}", IsTwitterLogedinString, IsTwitterLogedin);
            writer.WriteLine("{0}={1}", IsGamecenterIosLogedinString, IsGamecenterIosLogedin);
            writer.WriteLine("{0}={1}", IsGuestLoggedInString, IsGuestLoggedIn);
            writer.WriteLine("{0}={1}", IsLoggedOutString, IsLoggedOut);

            writer.WriteLine("{0}={1}", AnalyticsInfoVersionString, AnalyticsInfoVersion);
            writer.WriteLine("{0}={1}", AnalyticsInfoUnityVersionString, AnalyticsInfoUnityVersion);
            writer.WriteLine("{0}={1}", AnalyticsInfoOsVersionString, AnalyticsInfoOsVersion);
            writer.WriteLine("{0}={1}", AnalyticsInfoExecuteVersionString, AnalyticsInfoExecuteVersion);
            // Line order has no effect on loading, because each line is matched by its key.
            writer.WriteLine("{0}={1}", GuestLastLoginDay, m_guestLastLoginDay);
            writer.WriteLine("{0}={1}", ResearchDialogShow, m_researchDialogShow);
            writer.WriteLine("{0}={1}", FlatRateDialogShow, m_flatRateDialogShowDay);
            writer.WriteLine("{0}={1}", GrowthPackageShow, m_growthPackageShowDay);
            writer.WriteLine("{0}={1}", FlatRateDialogCount, m_flatRateDialogCount);
            writer.WriteLine("{0}={1}", AutoClearNoticeShow, m_autoClearNoticeShow);

            // Written as a decimal int so that int.Parse can read it back.
            writer.WriteLine("{0}={1}", LocalPushOptionsString, m_localPushOptions);

            writer.WriteLine("{0}={1}", UserIdString, m_userID);

            writer.WriteLine("{0}={1}", StorageMoveItem, m_storageMoveItem);

            writer.WriteLine("{0}={1}", IsVillage, m_isVillage);

            writer.WriteLine("{0}={1}", NotiBoardLastStampString, m_notiBoardLastStamp);
            writer.WriteLine("{0}={1}", NotiBoardCheckUrlString, m_notiBoardCheckUrl);
            // Written as the stored long-date text, without reformatting.
            writer.WriteLine("{0}={1}", NotiBoardDontShowBootingDateString, m_notiBoardDontShowBootingDate);

            writer.WriteLine("{0}={1}", BackupGuildBattleMember1, m_backupGuildBattleMember1);
            writer.WriteLine("{0}={1}", BackupGuildBattleMember2, m_backupGuildBattleMember2);
            writer.WriteLine("{0}={1}", BackupGuildBattleMember3, m_backupGuildBattleMember3);

            // One line per slot. Unset slots are saved as -1 and load back as -1.
            writer.WriteLine("{0}={1}", SubClassContainer0, m_subClassContainers[0]);
            writer.WriteLine("{0}={1}", SubClassContainer1, m_subClassContainers[1]);
            writer.WriteLine("{0}={1}", SubClassContainer2, m_subClassContainers[2]);
            writer.WriteLine("{0}={1}", SubClassContainer3, m_subClassContainers[3]);
            writer.WriteLine("{0}={1}", SubClassContainer4, m_subClassContainers[4]);
            writer.WriteLine("{0}={1}", SubClassContainer5, m_subClassContainers[5]);
            writer.WriteLine("{0}={1}", BackupStampHistory1, m_backupStampHistory1);
            writer.WriteLine("{0}={1}", BackupStampHistory2, m_backupStampHistory2);
            writer.WriteLine("{0}={1}", BackupStampHistory3, m_backupStampHistory3);
            writer.WriteLine("{0}={1}", BackupStampHistory4, m_backupStampHistory4);

            // Flush pushes buffered text to the file before the using blocks dispose the writer
            // and stream.
            writer.Flush();
            writer.Close();
        }
    }
}
