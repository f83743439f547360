/*
 * The game backend's address; requests append their path, e.g. Domain + "/check_giftcode".
 */
public static class GameServerConfigs
{
    public const string Domain = "https://v2.game-backend.example";
}
