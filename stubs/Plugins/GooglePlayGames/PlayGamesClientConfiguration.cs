// Stands in for Google Play Games for Unity: the client configuration, its Builder, the popup Gravity and player stats.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode { get; private set; }

        public class Builder
        {
            private bool requestAuthCode;

            /// <summary>
            /// The forceRefresh argument is ignored in this stub; the library's builder also stores
            /// it in the configuration it builds.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                requestAuthCode = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
                config.IsRequestingAuthCode = requestAuthCode;
                return config;
            }
        }
    }

    public enum Gravity
    {
        TOP
    }

    public enum CommonStatusCodes
    {
        Success,
        SignInRequired
    }

    public class PlayerStats
    {
        public bool Valid { get; internal set; }
        public int NumberOfPurchases { get; internal set; }
        public float SpendPercentile { get; internal set; }
    }
}
