/// <summary>
/// Build indexes that the scripts name (mute.discord_string lists what each index is).
/// </summary>
public static class scenes
{
    public const int MP_LOBBY = 6;
    public const int TUTORIAL_ROOM = 8;
}
