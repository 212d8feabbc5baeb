/*
 * Holds the string tokens for analytics events sent on purchases, tutorial steps, stage starts and
 * clears, level milestones and other account events. It also holds three read-only lookup lists
 * that turn a stage or chapter number into its token by index. Each list puts null at index 0 so
 * that the index equals the number counted from 1. Because the tokens are const, their values are
 * copied into calling code at compile time, so changing one needs a rebuild of every assembly that
 * uses it.
 */
using System.Collections.ObjectModel;

public static class AdjustDefine
{
	public const string PurchaseToken					= "ADJUST_TOKEN_PURCHASE";
	public const string FirstPurchaseToken				= "ADJUST_TOKEN_FIRST_PURCHASE";
	public const string FinishFirstDownloadToken		= "ADJUST_TOKEN_FINISH_FIRST_DOWNLOAD";
	public const string CreateKnightageToken			= "ADJUST_TOKEN_CREATE_KNIGHTAGE";
	public const string CreateCharacterToken			= "ADJUST_TOKEN_CREATE_CHARACTER";
	public const string TutorialPlayToken				= "ADJUST_TOKEN_TUTORIAL_PLAY";
	public const string TutorialSkipToken				= "ADJUST_TOKEN_TUTORIAL_SKIP";
	public const string Tutorial01Token					= "ADJUST_TOKEN_TUTORIAL_01";
	public const string Tutorial02Token					= "ADJUST_TOKEN_TUTORIAL_02";
	public const string Tutorial03Token					= "ADJUST_TOKEN_TUTORIAL_03";
	public const string Tutorial04Token					= "ADJUST_TOKEN_TUTORIAL_04";
	public const string Tutorial05Token					= "ADJUST_TOKEN_TUTORIAL_05";
	/// <summary>
	/// Start tokens exist only for stages 1 to 10, matching Chapter1StageStartTokens.
	/// </summary>
	public const string StartStage001Token				= "ADJUST_TOKEN_START_STAGE_001";
	public const string StartStage002Token				= "ADJUST_TOKEN_START_STAGE_002";
	public const string StartStage003Token				= "ADJUST_TOKEN_START_STAGE_003";
	public const string StartStage004Token				= "ADJUST_TOKEN_START_STAGE_004";
	public const string StartStage005Token				= "ADJUST_TOKEN_START_STAGE_005";
	public const string StartStage006Token				= "ADJUST_TOKEN_START_STAGE_006";
	public const string StartStage007Token				= "ADJUST_TOKEN_START_STAGE_007";
	public const string StartStage008Token				= "ADJUST_TOKEN_START_STAGE_008";
	public const string StartStage009Token				= "ADJUST_TOKEN_START_STAGE_009";
	public const string StartStage010Token				= "ADJUST_TOKEN_START_STAGE_010";
	public const string ClearStage001Token				= "ADJUST_TOKEN_CLEAR_STAGE_001";
	public const string ClearStage002Token				= "ADJUST_TOKEN_CLEAR_STAGE_002";
	public const string ClearStage003Token				= "ADJUST_TOKEN_CLEAR_STAGE_003";
	public const string ClearStage004Token				= "ADJUST_TOKEN_CLEAR_STAGE_004";
	public const string ClearStage005Token				= "ADJUST_TOKEN_CLEAR_STAGE_005";
	public const string ClearStage006Token				= "ADJUST_TOKEN_CLEAR_STAGE_006";
	public const string ClearStage007Token				= "ADJUST_TOKEN_CLEAR_STAGE_007";
	public const string ClearStage008Token				= "ADJUST_TOKEN_CLEAR_STAGE_008";
	public const string ClearStage009Token				= "ADJUST_TOKEN_CLEAR_STAGE_009";
	public const string ClearStage010Token				= "ADJUST_TOKEN_CLEAR_STAGE_010";
	/// <summary>
	/// From stage 10 onward, clear tokens exist only for every tenth stage up to 180; these feed
	/// ChapterClearTokens.
	/// </summary>
	public const string ClearStage020Token				= "ADJUST_TOKEN_CLEAR_STAGE_020";
	public const string ClearStage030Token				= "ADJUST_TOKEN_CLEAR_STAGE_030";
	public const string ClearStage040Token				= "ADJUST_TOKEN_CLEAR_STAGE_040";
	public const string ClearStage050Token				= "ADJUST_TOKEN_CLEAR_STAGE_050";
	public const string ClearStage060Token				= "ADJUST_TOKEN_CLEAR_STAGE_060";
	public const string ClearStage070Token				= "ADJUST_TOKEN_CLEAR_STAGE_070";
	public const string ClearStage080Token				= "ADJUST_TOKEN_CLEAR_STAGE_080";
	public const string ClearStage090Token				= "ADJUST_TOKEN_CLEAR_STAGE_090";
	public const string ClearStage100Token				= "ADJUST_TOKEN_CLEAR_STAGE_100";
	public const string ClearStage110Token				= "ADJUST_TOKEN_CLEAR_STAGE_110";
	public const string ClearStage120Token				= "ADJUST_TOKEN_CLEAR_STAGE_120";
	public const string ClearStage130Token				= "ADJUST_TOKEN_CLEAR_STAGE_130";
	public const string ClearStage140Token				= "ADJUST_TOKEN_CLEAR_STAGE_140";
	public const string ClearStage150Token				= "ADJUST_TOKEN_CLEAR_STAGE_150";
	public const string ClearStage160Token				= "ADJUST_TOKEN_CLEAR_STAGE_160";
	public const string ClearStage170Token				= "ADJUST_TOKEN_CLEAR_STAGE_170";
	public const string ClearStage180Token				= "ADJUST_TOKEN_CLEAR_STAGE_180";
	/// <summary>
	/// Level tokens step by 10 from 10 to 70 and sit in no lookup list, so callers reference them
	/// by name.
	/// </summary>
	public const string Level10Token					= "ADJUST_TOKEN_LEVEL_10";
	public const string Level20Token					= "ADJUST_TOKEN_LEVEL_20";
	public const string Level30Token					= "ADJUST_TOKEN_LEVEL_30";
	public const string Level40Token					= "ADJUST_TOKEN_LEVEL_40";
	public const string Level50Token					= "ADJUST_TOKEN_LEVEL_50";
	public const string Level60Token					= "ADJUST_TOKEN_LEVEL_60";
	public const string Level70Token					= "ADJUST_TOKEN_LEVEL_70";
	public const string UpdateToken						= "ADJUST_TOKEN_UPDATE";
	public const string GetWeaponSSToken				= "ADJUST_TOKEN_GET_WEAPON_SS";
	public const string AuthenticateSNSToken			= "ADJUST_TOKEN_AUTHENTICATE_SNS";
	public const string JoinGuildToken					= "ADJUST_TOKEN_JOIN_GUILD";
	public const string EquipmentTypeChange				= "ADJUST_TOKEN_EQUIPMENT_TYPE_CHANGE";


	/// <summary>
	/// Maps stage number n (1 to 10) to StartStage00n, so index 4 gives StartStage004Token. The
	/// list holds 11 entries: index 0 yields null, and index 11 or more throws
	/// ArgumentOutOfRangeException, so callers must range-check and skip a null result.
	/// </summary>
	public static readonly ReadOnlyCollection<string> Chapter1StageStartTokens = new string[]
	{
		null,
		StartStage001Token,
		StartStage002Token,
		StartStage003Token,
		StartStage004Token,
		StartStage005Token,
		StartStage006Token,
		StartStage007Token,
		StartStage008Token,
		StartStage009Token,
		StartStage010Token
	}.AsReadOnly();

	/// <summary>
	/// Same layout as the start list, for clears of stages 1 to 10; index 10 gives
	/// ClearStage010Token, the same token that ChapterClearTokens holds at index 1.
	/// </summary>
	public static readonly ReadOnlyCollection<string> Chapter1StageClearTokens = new string[]
	{
		null,
		ClearStage001Token,
		ClearStage002Token,
		ClearStage003Token,
		ClearStage004Token,
		ClearStage005Token,
		ClearStage006Token,
		ClearStage007Token,
		ClearStage008Token,
		ClearStage009Token,
		ClearStage010Token
	}.AsReadOnly();

	/// <summary>
	/// Maps chapter number n (1 to 18) to the clear token of stage n times 10, so index 3 gives
	/// ClearStage030Token and index 18 gives ClearStage180Token; 19 entries with null at 0. The
	/// arrays behind all three lists are reachable only through the read-only wrappers, so their
	/// contents cannot change after type initialization.
	/// </summary>
	public static readonly ReadOnlyCollection<string> ChapterClearTokens = new string[]
	{
		null,
		ClearStage010Token,
		ClearStage020Token,
		ClearStage030Token,
		ClearStage040Token,
		ClearStage050Token,
		ClearStage060Token,
		ClearStage070Token,
		ClearStage080Token,
		ClearStage090Token,
		ClearStage100Token,
		ClearStage110Token,
		ClearStage120Token,
		ClearStage130Token,
		ClearStage140Token,
		ClearStage150Token,
		ClearStage160Token,
		ClearStage170Token,
		ClearStage180Token
	}.AsReadOnly();
}
