/// <summary>
/// Tag names read as constants.
/// </summary>
public static class Tags
{
    public const string Player = "Player";
}
