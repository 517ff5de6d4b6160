/*
 * Exercises the Onyx SDK against the Player's test server through onyx console commands and a few
 * direct API objects. SdkTests covers the normal paths: achievements, leaderboards, market,
 * analytics forwarding to GameAnalytics and Firebase, attribution events and OneSignal push. These
 * are checked by matching the JSON each command prints. SdkRuleTests covers the failures: codes
 * 9000, 9001, 1000, 4000 and 7001, leaderboard period changes and organic installs. SignedIn is
 * the shared setup, and callers dispose the Player it returns.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Firebase.Analytics;
using GameAnalyticsSDK;
using Renvetra.Onyx.Market.Core.Messages;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Object;
using Renvetra.Onyx.Unity.Utils;
using Xunit;

/// <summary>The SDK's achievements, leaderboards, market, analytics, attribution and push through the `onyx` commands.</summary>
public class SdkTests
{
    /// <summary>A fresh run signed in as fb-aisyah (user 1001) once the automatic login has finished.</summary>
    internal static Player SignedIn()
    {
        // The assertion makes a slow login fail here rather than inside the test.
        Player p = new Player();
        p.Type("login fb-aisyah", "wait 4");
        Assert.True(p.Session.Scene.Onyx.User.IsAuthenticated);
        return p;
    }

    /// <summary>
    /// achievement-progress answers a plain ok rather than an ErrorCode, and the later read of
    /// achievement 3 shows Progress 50. achievement-send 4 120 comes back with Progress 120 and
    /// IsUnlocked true.
    /// </summary>
    [Fact]
    public void AchievementsShowLoadAndTakeProgress()
    {
        using var p = SignedIn();
        Assert.Contains("panels shown: Achievement Panel UI(Clone)", p.Type("onyx achievement-panel show"));
        Assert.Contains("panels shown: none", p.Type("onyx achievement-panel hide"));
        Assert.Contains("\"Id\":\"13\",\"Name\":\"Trivia Ramadhan\"", p.Type("onyx achievements"));
        Assert.Contains("ok {\"Id\":\"3\",", p.Type("onyx achievement-progress 3 50"));
        Assert.Contains("ErrorCode 0 (ok) {\"AchievementId\":4,\"Progress\":120,\"IsUnlocked\":true", p.Type("onyx achievement-send 4 120"));
        Assert.Contains("ok {\"Id\":\"3\",\"Name\":\"Zhuhur score\",\"Description\":\"Score 100 in Zhuhur\",\"ImageUrl\":\"https://images.example/achievement/3.png\",\"Progress\":50}",
            p.Type("onyx achievement 3"));
    }

    /// <summary>
    /// A board id opens the same panel as show, and after boards 1 and 2 a single hide leaves none
    /// shown. Board 1 reports period 1-1 and board 2 reports 2-1. Page 0 holds only this user's
    /// row.
    /// </summary>
    [Fact]
    public void LeaderboardsShowLoadPageAndTakeScores()
    {
        using var p = SignedIn();
        Assert.Contains("panels shown: LB Panel(Clone)", p.Type("onyx leaderboard-panel show"));
        Assert.Contains("panels shown: none", p.Type("onyx leaderboard-panel hide"));
        Assert.Contains("panels shown: LB Panel(Clone)", p.Type("onyx leaderboard-panel 1"));
        Assert.Contains("panels shown: none", p.Type("onyx leaderboard-panel 2", "onyx leaderboard-panel hide"));
        Assert.Contains("ok [{\"Id\":\"1\",\"Name\":\"Wudhu Score\"", p.Type("onyx leaderboards"));
        Assert.Contains("ErrorCode 0 (ok) {\"Id\":\"1\",\"Name\":\"Wudhu Score\"", p.Type("onyx leaderboard 1"));
        Assert.Contains("ErrorCode 0 (ok) {\"HighScore\":300,\"Rank\":1,\"PeriodId\":\"1-1\"", p.Type("onyx leaderboard-score 1 300"));
        Assert.Contains("ErrorCode 0 (ok) {\"HighScore\":12,\"Rank\":1,\"PeriodId\":\"2-1\"", p.Type("onyx leaderboard-send 2 12"));
        Assert.Contains("ErrorCode 0 (ok) {\"YourRank\":1,\"YourScore\":300,\"PeriodId\":\"1-1\",\"Rows\":[{\"Number\":1,\"Score\":300,\"Profile\":{\"UserId\":\"1001\"}}]}",
            p.Type("onyx leaderboard-page 1 0"));
    }

    /// <summary>
    /// Two shows and one hide leave no panel shown. At balance 0, spending answers 7001 and echoes
    /// the unchanged balance, and buying fails the same way.
    /// </summary>
    [Fact]
    public void MarketRegistersReadsAndRefusesSpendingAtBalanceZero()
    {
        using var p = SignedIn();
        Assert.Contains("panels shown: Market UI(Clone)", p.Type("onyx market-panel show"));
        Assert.Contains("panels shown: none", p.Type("onyx market-panel hide"));
        Assert.Contains("panels shown: none", p.Type("onyx market-panel show", "onyx market-panel show", "onyx market-panel hide"));
        Assert.Contains("ErrorCode 0 (ok) {\"ErrorCode\":0}", p.Type("onyx currency-register"));
        Assert.Contains("ErrorCode 0 (ok) {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":0", p.Type("onyx currency coin"));
        Assert.Contains("ErrorCode 7001 {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":0", p.Type("onyx spend coin 10"));
        Assert.Contains("ErrorCode 7001 ", p.Type("onyx buy starter-pack 0"));
    }

    /// <summary>
    /// A new Player has already logged the start, scene and app_open events before any login. Each
    /// later action reaches both services, and the leaderboard view carries the board's name.
    /// </summary>
    [Fact]
    public void AnalyticsReachGameAnalyticsAndFirebaseWithSceneChanges()
    {
        using var p = new Player();
        Assert.Contains("design:Onyx:Game:Start", GameAnalytics.Events);
        Assert.Contains("design:Onyx:Scene:Main", GameAnalytics.Events);
        Assert.Contains("app_open", FirebaseAnalytics.Events);
        p.Type("login fb-aisyah", "wait 4", "onyx achievement-panel show", "onyx leaderboard-panel 2");
        Assert.Contains("design:Onyx:Auth:Login", GameAnalytics.Events);
        Assert.Contains("login(method=facebook)", FirebaseAnalytics.Events);
        Assert.Contains("design:Onyx:Achievement:View", GameAnalytics.Events);
        Assert.Contains("view_achievement", FirebaseAnalytics.Events);
        Assert.Contains("design:Onyx:Leaderboard:View:Trivia Scanned", GameAnalytics.Events);
        Assert.Contains("view_leaderboard(leaderboard_id=2,leaderboard_name=Trivia Scanned)", FirebaseAnalytics.Events);
    }

    /// <summary>
    /// GameAnalytics gets the status in lower case while Firebase keeps the original value. A
    /// non-organic install also yields campaign events, and is_fb true adds an adgroup event with
    /// its id. The error callback becomes an error event in both services.
    /// </summary>
    [Fact]
    public void AttributionDataAndItsErrorBecomeEvents()
    {
        using var p = new Player();
        p.Type("conversion {\"af_status\":\"Organic\"}",
            "conversion {\"af_status\":\"Non-organic\",\"campaign\":\"summer\",\"media_source\":\"Facebook Ads\",\"is_fb\":\"true\",\"adgroup\":\"g1\",\"adgroup_id\":\"42\"}",
            "conversion-error network timeout");
        Assert.Contains("design:Onyx:External:AppFlyer:af_status:organic", GameAnalytics.Events);
        Assert.Contains("onyx_ext_appflyer(af_status=Organic)", FirebaseAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:af_status:non-organic", GameAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:Campaign:summer:media_source:Facebook Ads", GameAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:Campaign:summer:facebook:adgroup:g1:id:42", GameAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:error:network timeout", GameAnalytics.Events);
        Assert.Contains("Onyx_External_AppFlyer_error(error_message=network timeout)", FirebaseAnalytics.Events);
    }

    /// <summary>
    /// Starting the app initialises and subscribes push. After the commands, city is untagged, so
    /// only level remains, and the single post joins both player ids with commas.
    /// </summary>
    [Fact]
    public void PushSubscriptionTagsAndPostsReachOneSignal()
    {
        using var p = new Player();
        Assert.True(OneSignal.Initialized && OneSignal.Subscribed);
        Assert.Equal("game-push", OneSignal.AppId);
        p.Type("onyx push-subscribe off", "onyx push-tag level 5", "onyx push-tag city 83", "onyx push-untag city", "onyx push-post welcome 1001 1002");
        Assert.False(OneSignal.Subscribed);
        Assert.Equal("level=5", string.Join(";", OneSignal.Tags.Select(t => t.Key + "=" + t.Value)));
        Assert.Equal("template_id=welcome;include_player_ids=1001,1002", Assert.Single(OneSignal.Posted));
    }
}

/// <summary>The rules under achievements, leaderboards, market, analytics and attribution: transport and body errors, signature and session checks, balances, periods, organic installs.</summary>
public class SdkRuleTests
{
    /// <summary>
    /// One call per request kind, across achievements, leaderboards and market, so a transport rule
    /// is checked on every path.
    /// </summary>
    private static readonly string[] Calls =
    {
        "achievements", "achievement-send 1 5", "leaderboard 1", "leaderboard-page 1 0",
        "currency-register", "currency coin", "spend coin 1", "buy starter-pack 0",
    };

    private static void AssertEachCallAnswers(Player p, int errorCode)
    {
        foreach (string call in Calls)
        {
            // The trailing space makes the code match as a whole token, so 900 would not pass on a
            // reply of 9000.
            Assert.Contains("ErrorCode " + errorCode + " ", p.Type("onyx " + call));
        }
    }

    [Fact]
    public void NoReplyFromTheServerIs9000()
    {
        using var p = SdkTests.SignedIn();
        // The session stays signed in, so every call fails only at the transport.
        p.Server.Stop();
        AssertEachCallAnswers(p, 9000);
    }

    [Fact]
    public void UnreadableReplyIs9001()
    {
        using var p = SdkTests.SignedIn();
        using var junk = new JunkServer();
        // Pointing the shared host at JunkServer sends all eight calls there, and each gets an
        // HTML body that cannot be parsed.
        ServerApiUrl.Instance.Host = junk.Url;
        AssertEachCallAnswers(p, 9001);
    }

    [Fact]
    public void ForgedSignatureIs1000AndUnknownSessionIs4000()
    {
        using var p = SdkTests.SignedIn();
        // With 150 coins, a spend of 100 would succeed if accepted. The balance still reading 150
        // afterwards shows the request was refused.
        p.Server.Credit(1001, "coin", 150);
        OnyxManager onyx = p.Session.Scene.Onyx;
        // The real session values are copied, so only the signature differs from a normal request.
        SpendUserCurrencyMessage spend = new SpendUserCurrencyMessage
        {
            GameId = 7, ApiKey = onyx._apiKey, UserId = 1001, SessionId = onyx.SessionId, Token = onyx._tokenStr,
            CurrencyAliasId = "coin", CurrencyValue = 100,
        };
        // HMAC-SHA256 over GetConcatenatedContent in lower-case hex, but keyed with a test string
        // instead of the client key, so the signature check fails with 1000.
        byte[] mac = HMACSHA256.HashData(Encoding.UTF8.GetBytes("another-secret"), Encoding.UTF8.GetBytes(spend.GetConcatenatedContent()));
        spend.Signature = Convert.ToHexStringLower(mac);
        HttpRequest forged = new HttpRequest();
        forged.DoHttpPostRequest(ServerApiUrl.Instance.ServerMarketUrl + ServerApiUrl.Instance.MarketSpendCurrency, spend);
        // 0.5 s of game time passes before forged.Output is read.
        p.Type("wait 0.5");
        Assert.Contains("\"ErrorCode\":1000", forged.Output);
        Assert.Contains("(ok) {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":150", p.Type("onyx currency coin"));

        // Once the session id is replaced, both an achievement send and a spend answer 4000.
        onyx.SessionId = "unknown-session";
        Assert.Contains("ErrorCode 4000 ", p.Type("onyx achievement-send 1 5"));
        Assert.Contains("ErrorCode 4000 ", p.Type("onyx spend coin 1"));
    }

    /// <summary>
    /// Trace: credit 150, then buy, leaves coin 50 and gem 1, so the pack costs 100 and grants one
    /// gem. A second buy fails because 50 &lt; 100. Spending 51 fails, and spending exactly 50
    /// leaves 0.
    /// </summary>
    [Fact]
    public void BuyingAndSpendingNeedTheBalance()
    {
        using var p = SdkTests.SignedIn();
        p.Server.Credit(1001, "coin", 150);
        Assert.Contains("ErrorCode 0 (ok) {\"ItemPackId\":\"starter-pack\"", p.Type("onyx buy starter-pack 0"));
        Assert.Contains("(ok) {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":50", p.Type("onyx currency coin"));
        Assert.Contains("(ok) {\"CurrencyId\":\"gem\",\"NewCurrencyValue\":1", p.Type("onyx currency gem"));
        Assert.Contains("ErrorCode 7001 ", p.Type("onyx buy starter-pack 0"));
        Assert.Contains("ErrorCode 7001 {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":50", p.Type("onyx spend coin 51"));
        Assert.Contains("ErrorCode 0 (ok) {\"CurrencyId\":\"coin\",\"NewCurrencyValue\":0", p.Type("onyx spend coin 50"));
    }

    /// <summary>
    /// Each wait 1 gives a page load time to answer. After NextPeriod(1), loading page 1 reports
    /// period 1-2, and the cached page 0 keeps its slot but loses its rows.
    /// </summary>
    [Fact]
    public void LeaderboardPagesAreClearedWhenThePeriodChanges()
    {
        using var p = SdkTests.SignedIn();
        p.Type("onyx leaderboard-score 1 300");
        LeaderboardObject board = new LeaderboardManager().CreateLeaderboard("1");
        board.LoadPage(0, null);
        p.Type("wait 1");
        board.LoadPage(1, null);
        p.Type("wait 1");
        Assert.Equal(2, board.Pages.Count);
        Assert.Single(board.Pages[0].Rows);

        p.Server.NextPeriod(1);
        board.LoadPage(1, null);
        p.Type("wait 1");
        Assert.Equal("1-2", board.PeriodId);
        Assert.Equal(2, board.Pages.Count);
        Assert.Empty(board.Pages[0].Rows);
    }

    /// <summary>
    /// rest closes each JSON object after af_status. Organic and error installs give GameAnalytics
    /// only these two status events, in order, yet Firebase still gets every parameter. The same
    /// data marked non-organic adds media source, channel and adgroup events, with no id because
    /// rest has no adgroup_id.
    /// </summary>
    [Fact]
    public void AppsFlyerOrganicOrFailedInstallsStopAfterTheStatusEvents()
    {
        using var p = new Player();
        const string rest = "\"campaign\":\"summer\",\"media_source\":\"fb\",\"af_channel\":\"web\",\"is_fb\":\"true\",\"adgroup\":\"g1\"}";
        p.Type("conversion {\"af_status\":\"Organic\"," + rest, "conversion {\"af_status\":\"error\"," + rest);
        Assert.Contains("onyx_ext_appflyer(af_status=Organic,campaign=summer,media_source=fb,af_channel=web,is_fb=true,adgroup=g1)", FirebaseAnalytics.Events);
        Assert.Equal(new[] { "design:Onyx:External:AppFlyer:af_status:organic", "design:Onyx:External:AppFlyer:af_status:error" },
            GameAnalytics.Events.Where(e => e.Contains("AppFlyer")));

        p.Type("conversion {\"af_status\":\"Non-organic\"," + rest);
        Assert.Contains("design:Onyx:External:AppFlyer:media_source:fb:Campaign:summer", GameAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:Campaign:summer:af_channel:web", GameAnalytics.Events);
        Assert.Contains("design:Onyx:External:AppFlyer:Campaign:summer:facebook:adgroup:g1", GameAnalytics.Events);
    }

    /// <summary>Answers every request on loopback with a body that is not JSON.</summary>
    private sealed class JunkServer : IDisposable
    {
        public readonly string Url;
        private readonly HttpListener _listener = new HttpListener();

        public JunkServer()
        {
            // Port 0 asks the system for a free loopback port. The probe is stopped so
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            try
            {
                while (true)
                {
                    // Every request, whatever its path, gets the same HTML body with the default
                    // status 200.
                    HttpListenerContext context = await _listener.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes("<html>Service Unavailable</html>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                // Dispose closed the listener.
            }
        }

        /// <summary>
        /// Closing the listener makes the pending GetContextAsync throw, which ends Serve through
        /// its filtered catch.
        /// </summary>
        public void Dispose() => _listener.Close();
    }
}
