/// <summary>
/// The tags that PlayerFunction tells its triggers apart by, and the PlayerPrefs key of the high score.
/// </summary>
public static class Constants
{
    public const string COIN = "Coin";
    public const string TREASURE = "Treasure";
    public const string WHEEL = "Wheel";
    public const string CANON = "Canon";
    public const string DEATHZONE = "DeathZone";
    public const string NEWLEVEL = "NewLevel";
    public const string HIGHSCORE = "Highscore";
}
