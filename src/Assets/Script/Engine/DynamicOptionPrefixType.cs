/*
 * Item option prefixes, numbered in bands: the named members start at 101, 121, 201 and 301, and
 * the numbered Prefix members run 410 to 421 and 425 to 439. Each implicit value is one more than
 * the member before it, so Vitality is 103 and Bless is 122.
 */
namespace Assets.Script.Engine
{
	public enum DynamicOptionPrefixType
	{
		None = 0,
		Destruction = 101,
		Protection = 102,
		Vitality,
		Rage,
		Resistance,
		Merciless = 121,
		Bless,
		Fury,
		Insight,
		Anger,
		Iron,
		Gilgamesh,
		Gladiateur,
		Archaeologist = 201,
		Desire,
		Fierce,
		Blessing,
		Forest,
		Pain,
		Solidity,
		Centurion,
		Warmonger,
		Immunity,
		Suppression,
		Wiseman = 301,
		Greed,
		Mighty,
		Spearhead,
		Bigtree,
		Swoop,
		Gloat,
		Madness,
		Stigmata,
		Element,
		Inferno,
		Poisoning,
		SevereCold,
		Flash,
		Prefix410 = 410
		,
		Prefix411,
		Prefix412,
		Prefix413,
		Prefix414,
		Prefix415,
		Prefix416,
		Prefix417,
		Prefix418,
		Prefix419,
		Prefix420,
		Prefix421
		,
		Prefix425 = 425
		,
		Prefix426,
		Prefix427,
		Prefix428,
		Prefix429,
		Prefix430,
		Prefix431,
		Prefix432,
		Prefix433,
		Prefix434,
		Prefix435,
		Prefix436,
		Prefix437,
		Prefix438,
		Prefix439
	}
}
