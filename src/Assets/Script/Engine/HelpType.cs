/*
 * Help topics, one per game area from stages and challenges to split download, numbered from 0 in
 * the listed order.
 */
namespace Assets.Script.Engine
{
	public enum HelpType
	{
		Help_stage,
		Help_challenge,
		Help_Kingdom,
		Help_Guild,
		Help_Camp,
		Help_RestEXP,
		Help_Ranking,
		Help_Setting,
		Help_Skill,
		Help_Mission,
		Help_Equip,
		Help_Craft,
		Help_Party,
		Help_TreasureBox,
		Help_Shop,
		Help_exploredungeon,
		Help_hero,
		Help_SealedBook,
		Help_Mileage,
		Help_SplitDownload
	}
}
