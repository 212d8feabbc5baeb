/*
 * Product kinds take implicit values 0 to 23 in declaration order, so inserting a member shifts
 * every later value.
 */
using UnityEngine;

public enum ProductType
{
	ItemBox,
	PackageItem,
	LevelPackageItem,
	Ticket,
	Gold,
	Gem,
	Buff,
	PackageCommon,
	HonorPoint,
	Gacha,
	NickNameChangeTicket,
	AccessoriesSelect,
	GuildGold,
	GuildPoint,
	GuildContribution,
	GuildExp,
	Akkad,
	EventRewardID,
	DefenceTicket,
	LeagueTicket,
	FfaTicket,
	RaidTicket,
	GuildBattleTicket,
	UserNameChangeTicket
}
