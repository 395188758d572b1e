/// <summary>
/// Google Play Games ids of the leaderboard and the death achievements; the real ids are not known,
/// so these are placeholders.
/// </summary>
public static class GPGSIds
{
    public const string achievement_10_deaths = "achievement_10_deaths";
    public const string achievement_50_deaths = "achievement_50_deaths";
    public const string achievement_100_deaths = "achievement_100_deaths";
    public const string achievement_250_deaths = "achievement_250_deaths";
    public const string achievement_500_deaths = "achievement_500_deaths";
    public const string leaderboard_the_road = "leaderboard_the_road";
}
