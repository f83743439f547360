// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (Google Play Games plugin): the sign-in settings; nothing reads them here.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
