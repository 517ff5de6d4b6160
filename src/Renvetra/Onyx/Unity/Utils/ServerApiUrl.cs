namespace Renvetra.Onyx.Unity.Utils
{
    /// <summary>
    /// The platform's URLs. Every base URL is built from Host, so setting Host moves all requests
    /// to another server; the paths are appended to their base URL.
    /// </summary>
    public class ServerApiUrl
    {
        private static ServerApiUrl _instance;

        public static ServerApiUrl Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServerApiUrl();
                }
                return _instance;
            }
        }

        public string Host = "https://platform.market-host.example";

        public string ServerLoginUrl { get { return Host + "/login/v1/api/"; } }
        public string ServerVoucherUrl { get { return Host + "/central/v1/api/"; } }
        public string ServerAchievementUrl { get { return Host + "/central/v1/api/"; } }
        public string ServerLeaderboardUrl { get { return Host + "/leaderboard/v1/api/"; } }
        public string ServerMarketUrl { get { return Host + "/market/v1/api/"; } }

        public string LoginFacebook { get { return "auth/FacebookLogin/"; } }

        public string VoucherClaim { get { return "voucher/Claim/"; } }
        public string VoucherHistory { get { return "voucher/History/"; } }

        public string AchievementGetAchievement { get { return "achievement/GetAchievement/"; } }
        public string AchievementSubmitProgress { get { return "achievement/SubmitProgress/"; } }

        public string LeaderboardList { get { return "leaderboard/List/"; } }
        public string LeaderboardGetData { get { return "leaderboard/GetData/"; } }
        public string LeaderboardGetPage { get { return "leaderboard/GetPage/"; } }
        public string LeaderboardSubmitScore { get { return "leaderboard/SubmitScore/"; } }

        public string MarketRegisterCurrency { get { return "currency/Register/"; } }
        public string MarketGetCurrency { get { return "currency/Get/"; } }
        public string MarketSpendCurrency { get { return "currency/Spend/"; } }
        public string MarketBuyRegularPack { get { return "shop/BuyRegularPack/"; } }
    }
}
