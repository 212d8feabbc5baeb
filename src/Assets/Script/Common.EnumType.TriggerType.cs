// 트리거 종류
namespace Assets.Script
{
	/// <summary>
	/// 마을 트리거 타입
	/// </summary>
	public enum VillageTriggerType
	{
		/// <summary>
		/// Members are numbered from 0 in order, so the values stored per trigger depend on this
		/// order.
		/// </summary>
		BattleZone = 0,	/// 중국어 字战斗区域
		CampFire,		/// 开篝火堆 ?? => 모닥불
		GuildZone,		/// 公会区域
		MarketPlace,	/// 市场		?? => 시장
		Village,		/// 下一个区域	?? => 마을
	}

	/// <summary>
	/// 출력 로그 타입
	/// </summary>
	public enum LogEventType
	{
		/// <summary>
		/// Lowercase snake_case names; if an event's name is sent as a string, renaming a member
		/// changes that string.
		/// </summary>
		install,
		open,
		update,
		login,
		registration,
		tutorial_start,
		tutorial_complete,
		purchase,
		create_character,
		finish_download,
		equipment_type_change,
		tutorial_play,
		tutorial_skip,
		tutorial_first_defeat,
		tutorial_first_groggy,
		tutorial_first_skill,
		tutorial_first_ride,
		tutorial_stage_end,
		join_guild,
		authenticate_sns,
	}
}   // namespace Assets.Script
