/// <summary>
/// Holds constant string identifiers for one leaderboard and one achievement.
/// </summary>
public static class DockingResources
{
    public const string leaderboard_highscore = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_a_real_human_being_and_a_real_hero = "ACHIEVEMENT_ID_PLACEHOLDER";
}
