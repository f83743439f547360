/*
 * Values shared with the game's backend: Token names this player in its requests (the gift code
 * form sends it).
 */
public static class GlobalStoreService
{
    public static string Token = string.Empty;
}
