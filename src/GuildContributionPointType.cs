/// <summary>The keys of the guild contribution reward boxes, by the points they need.</summary>
public static class GuildContributionPointType
{
	public const int Point50 = 0;
}
