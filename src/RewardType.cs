/*
 * Reward kinds take implicit values 0 to 25, with None last at 25, so an unset field reads Gold,
 * not None.
 */
using UnityEngine;

public enum RewardType
{
	Gold,
	Gem,
	Honor,
	RewardExp,
	RewardRoyalRankExp,
	RewardTicketCount,
	RewardMailBox,
	RewardGuildContributionBox,
	PackageItem,
	LevelPackageItem,
	HonorPoint,
	Ticket,
	Exp,
	Title,
	PackageCommon,
	GuildGold,
	GuildPoint,
	Akkad,
	SelectedItem,
	TICKET_TYPE_NORMAL,
	TICKET_TYPE_COOP,
	TICKET_TYPE_DEFENCE,
	TICKET_TYPE_PVP_LEAGUE,
	TICKET_TYPE_FREE_FOR_ALL,
	TICKET_TYPE_GUILD_BATTLE,
	None
}
