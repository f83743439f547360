// Stand-in for GooglePlayGames.BasicApi.Gravity (Google Play Games plugin).
namespace GooglePlayGames.BasicApi
{
    public enum Gravity
    {
        TOP
    }
}
