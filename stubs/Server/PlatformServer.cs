// Stand-in for the game's servers (the maker's platform, the version check and the prayer times): JSON over HTTP
// on 127.0.0.1, state in memory seeded from data.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn;

/// <summary>
/// Answers the SDK's platform endpoints (login, voucher, achievement, leaderboard, market), the version check and the
/// prayer times. Every reply is worked out from the request and the in-memory state.
/// </summary>
public class PlatformServer : IDisposable
{
    private const int WrongCodeLimit = 5;
    private const int PageSize = 10;

    private readonly object _lock = new object();
    private readonly Seed _data;
    private readonly Dictionary<string, Route> _routes;
    private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
    private readonly List<Claim> _claims = new List<Claim>();
    private readonly Dictionary<long, List<DateTime>> _wrongCodes = new Dictionary<long, List<DateTime>>();
    private readonly Dictionary<(long, long), long> _progress = new Dictionary<(long, long), long>();
    private readonly Dictionary<long, Dictionary<string, long>> _wallets = new Dictionary<long, Dictionary<string, long>>();
    private HttpListener _listener;
    private Thread _thread;

    /// <summary>
    /// Loads the seed from <paramref name="dataFile"/> (default: data.json beside the assembly). The file may hold no
    /// working voucher code (each must be expired or used up) and holds no balances.
    /// </summary>
    public PlatformServer(string dataFile = null)
    {
        string path = dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json");
        _data = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path));
        DateTime now = DateTime.UtcNow;
        Voucher working = _data.Vouchers.Find(v => (v.ExpiresAt == null || v.ExpiresAt > now) && v.Uses < v.MaxUses);
        if (working != null)
        {
            throw new InvalidDataException("Data file holds a working voucher code: " + working.Code);
        }
        foreach (Board board in _data.Leaderboards)
        {
            board.PeriodDays = Math.Max(1, board.PeriodDays);
            board.PeriodStart = now.Date;
        }
        _routes = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase)
        {
            ["/login/v1/api/auth/FacebookLogin"] = new Route(false, Login, "FbId", "FbToken"),
            ["/central/v1/api/voucher/Claim"] = new Route(true, ClaimVoucher, "VoucherCode"),
            ["/central/v1/api/voucher/History"] = new Route(true, VoucherHistory),
            ["/central/v1/api/achievement/GetAchievement"] = new Route(true, Achievements),
            ["/central/v1/api/achievement/SubmitProgress"] =
                new Route(true, SubmitProgress, "AchievementId", "Progress"),
            ["/leaderboard/v1/api/leaderboard/List"] = new Route(true, LeaderboardList),
            ["/leaderboard/v1/api/leaderboard/GetData"] = new Route(true, LeaderboardData, "LeaderboardId"),
            ["/leaderboard/v1/api/leaderboard/GetPage"] = new Route(true, LeaderboardPage, "LeaderboardId", "Page"),
            ["/leaderboard/v1/api/leaderboard/SubmitScore"] =
                new Route(true, SubmitScore, "LeaderboardId", "PeriodId", "Score"),
            ["/market/v1/api/currency/Register"] = new Route(true, RegisterCurrency),
            ["/market/v1/api/currency/Get"] =
                new Route(true, (m, u) => Spend(u, Text(m, "CurrencyAliasId"), 0), "CurrencyAliasId"),
            ["/market/v1/api/currency/Spend"] =
                new Route(true, (m, u) => Spend(u, Text(m, "CurrencyAliasId"), Long(m, "CurrencyValue")), "CurrencyAliasId", "CurrencyValue"),
            ["/market/v1/api/shop/BuyRegularPack"] = new Route(true, BuyRegularPack, "ItemPackId", "PriceIndex"),
        };
    }

    /// <summary>Base address once started, e.g. "http://127.0.0.1:54321" (no trailing slash).</summary>
    public string Url { get; private set; }

    /// <summary>When true, each handled request is printed on one line (method, path, ErrorCode).</summary>
    public bool Verbose { get; set; }

    /// <summary>Listens on a free loopback port and handles requests on a background thread.</summary>
    public void Start()
    {
        for (int attempt = 0; _listener == null; attempt++)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
                _listener = listener;
                Url = "http://127.0.0.1:" + port;
                _thread = new Thread(Listen) { IsBackground = true, Name = "Server stand-in" };
                _thread.Start(listener);
            }
            catch (HttpListenerException) when (attempt < 5)
            {
                listener.Close();
            }
        }
    }

    /// <summary>Stops listening; the state is kept, so Start may be called again.</summary>
    public void Stop()
    {
        HttpListener listener = Interlocked.Exchange(ref _listener, null);
        if (listener != null)
        {
            listener.Close();
            _thread.Join(2000);
        }
    }

    /// <summary>Same as <see cref="Stop"/>.</summary>
    public void Dispose() => Stop();

    /// <summary>Test-only: adds (or replaces) a working voucher code that never expires.</summary>
    public void AddVoucher(string code, int cardPackageId, int maxUses)
    {
        lock (_lock)
        {
            _data.Vouchers.RemoveAll(v => v.Code == code);
            _data.Vouchers.Add(new Voucher { Code = code, CardPackageId = cardPackageId, MaxUses = maxUses });
        }
    }

    /// <summary>Test-only: adds <paramref name="amount"/> to a user's currency (registering the user's currencies).</summary>
    public void Credit(long userId, string alias, long amount)
    {
        lock (_lock)
        {
            if (!_data.Currencies.Contains(alias))
            {
                throw new ArgumentException("Unknown currency: " + alias, nameof(alias));
            }
            Register(userId)[alias] += amount;
        }
    }

    /// <summary>Test-only: starts the board's next period now and clears its scores.</summary>
    public void NextPeriod(long boardId)
    {
        lock (_lock)
        {
            Board board = _data.Leaderboards.Find(b => b.Id == boardId)
                ?? throw new ArgumentException("Unknown leaderboard: " + boardId, nameof(boardId));
            board.PeriodNumber++;
            board.PeriodStart = DateTime.UtcNow;
            board.Scores.Clear();
        }
    }

    private void Listen(object listener)
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = ((HttpListener)listener).GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            // Stop closed the listener.
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.TrimEnd('/');
        bool get = request.HttpMethod == "GET";
        object reply = null;
        try
        {
            if (get && path.Equals("/version", StringComparison.OrdinalIgnoreCase))
            {
                reply = new { _data.Versions.MinimumVersion, _data.Versions.LatestVersion };
            }
            else if (get && path.Equals("/prayertimes", StringComparison.OrdinalIgnoreCase))
            {
                reply = PrayerTimes(request.QueryString["city"], request.QueryString["date"]);
            }
            else if (request.HttpMethod == "POST" && _routes.TryGetValue(path, out Route route))
            {
                using StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8);
                reply = Platform(route, reader.ReadToEnd());
            }
        }
        catch (Exception e)
        {
            reply = new { ErrorCode = 500, Message = e.Message };
        }
        JObject json = JObject.FromObject(reply ?? Error(404));
        int code = (int?)json["ErrorCode"] ?? 0;
        if (Verbose)
        {
            Console.WriteLine("{0} {1} {2}", request.HttpMethod, request.Url.AbsolutePath, code);
        }
        byte[] bytes = new UTF8Encoding(false).GetBytes(json.ToString(Formatting.None));
        try
        {
            context.Response.StatusCode = code == 404 || code == 500 ? code : 200;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
        {
            context.Response.Abort(); // the caller hung up or the server stopped
        }
    }

    private object PrayerTimes(string cityText, string dateText)
    {
        City city = long.TryParse(cityText, NumberStyles.Integer, CultureInfo.InvariantCulture, out long cityId)
            ? _data.Cities.Find(c => c.Id == cityId) : null;
        CultureInfo invariant = CultureInfo.InvariantCulture;
        if (city == null || !DateTime.TryParseExact(dateText, "yyyy-MM-dd", invariant, DateTimeStyles.None, out DateTime date))
        {
            return null;
        }
        return new { CityId = city.Id, Date = date.ToString("yyyy-MM-dd", invariant), city.Times };
    }

    // Checks body, game and signature (1000), then the session (4000), then runs the endpoint under the lock.
    private object Platform(Route route, string body)
    {
        try
        {
            using JsonTextReader reader = new JsonTextReader(new StringReader(body));
            reader.DateParseHandling = DateParseHandling.None;
            JObject message = JObject.Load(reader);
            lock (_lock)
            {
                if (Long(message, "GameId") != _data.Game.GameId || !SignatureMatches(message, route))
                {
                    return Error(1000);
                }
                long userId = route.Auth ? Long(message, "UserId") : 0;
                if (route.Auth && !(_sessions.TryGetValue(Text(message, "SessionId"), out Session session)
                    && session.UserId == userId && session.ExpiredDt > DateTime.UtcNow))
                {
                    return Error(4000);
                }
                return route.Handle(message, userId);
            }
        }
        catch (Exception e) when (e is JsonException || e is FormatException)
        {
            return Error(1000);
        }
    }

    // Content = GameBase (+ AuthBase) + the endpoint's fields joined with "|"; lowercase hex HMAC-SHA256 of the secret.
    private bool SignatureMatches(JObject message, Route route)
    {
        string[] head = route.Auth ? new[] { "GameId", "ApiKey", "UserId", "SessionId", "Token" } : new[] { "GameId", "ApiKey" };
        string content = string.Join("|", head.Concat(route.Fields).Select(f => Text(message, f)));
        byte[] hash = HMACSHA256.HashData(Encoding.UTF8.GetBytes(_data.Game.SecretKey), Encoding.UTF8.GetBytes(content));
        byte[] expected = Encoding.ASCII.GetBytes(Convert.ToHexString(hash).ToLowerInvariant());
        byte[] given = Encoding.ASCII.GetBytes(Text(message, "Signature").ToLowerInvariant());
        return CryptographicOperations.FixedTimeEquals(expected, given);
    }

    private object Login(JObject message, long unused)
    {
        string fbId = Text(message, "FbId");
        Account account = _data.Accounts.Find(a => a.FbId == fbId);
        if (account == null || Text(message, "FbToken").Length == 0)
        {
            return Error(1001);
        }
        Session session = new Session(Guid.NewGuid().ToString("N"), account.UserId, DateTime.UtcNow.AddDays(1));
        _sessions[session.Id] = session;
        return new { ErrorCode = 0, account.UserId, account.FbId, account.Email, SessionId = session.Id, session.ExpiredDt };
    }

    private object ClaimVoucher(JObject message, long userId)
    {
        DateTime now = DateTime.UtcNow;
        if (!_wrongCodes.TryGetValue(userId, out List<DateTime> wrong))
        {
            _wrongCodes[userId] = wrong = new List<DateTime>();
        }
        wrong.RemoveAll(t => t <= now.AddHours(-1));
        string code = Text(message, "VoucherCode");
        Voucher voucher = _data.Vouchers.Find(v => v.Code == code);
        int error = wrong.Count >= WrongCodeLimit ? 6003 : voucher == null ? 6001
            : voucher.ExpiresAt <= now ? 6000 : voucher.Uses >= voucher.MaxUses ? 6002 : 0;
        if (error == 6001)
        {
            wrong.Add(now);
        }
        else if (error == 0)
        {
            voucher.Uses++;
            _claims.Add(new Claim(userId, voucher.Code, voucher.CardPackageId, now));
        }
        return Error(error);
    }

    private object VoucherHistory(JObject message, long userId) => new
    {
        ErrorCode = 0,
        MultiData = _claims.Where(c => c.UserId == userId)
            .Select(c => new { c.VoucherCode, c.CardPackageId, c.ClaimedDt }).ToList()
    };

    private object Achievements(JObject message, long userId) => new
    {
        ErrorCode = 0,
        MultiData = _data.Achievements
            .Select(a => new { a.Id, a.Name, a.Description, a.ImageUrl, Progress = _progress.GetValueOrDefault((userId, a.Id)) })
            .ToList()
    };

    private object SubmitProgress(JObject message, long userId)
    {
        long id = Long(message, "AchievementId");
        long progress = Long(message, "Progress");
        Achievement achievement = _data.Achievements.Find(a => a.Id == id);
        if (achievement == null)
        {
            return Error(2000);
        }
        progress = _progress[(userId, id)] = Math.Max(_progress.GetValueOrDefault((userId, id)), progress);
        return new { ErrorCode = 0, AchievementId = id, Progress = progress, IsUnlocked = progress >= achievement.Target };
    }

    private object LeaderboardList(JObject message, long userId) => new
    {
        ErrorCode = 0,
        MultiData = _data.Leaderboards.Select(b => new { b.Id, b.Name, b.IconUrl }).ToList()
    };

    private object LeaderboardData(JObject message, long userId)
    {
        Board board = CurrentBoard(message);
        DateTime end = board?.PeriodStart.AddDays(board.PeriodDays) ?? default;
        return board == null ? Error(3000)
            : new { ErrorCode = 0, LeaderboardName = board.Name, board.IconUrl, board.PeriodId, EndDate = end, NextStartDate = end };
    }

    private object LeaderboardPage(JObject message, long userId)
    {
        Board board = CurrentBoard(message);
        int page = (int)Math.Clamp(Long(message, "Page"), 1, int.MaxValue / PageSize);
        if (board == null)
        {
            return Error(3000);
        }
        List<Entry> ranked = board.Ranked();
        int mine = ranked.FindIndex(s => s.UserId == userId);
        return new
        {
            ErrorCode = 0,
            YourRank = mine + 1L,
            YourScore = mine < 0 ? 0 : ranked[mine].Score,
            board.PeriodId,
            LeaderboardPageData = ranked.Select((s, i) => new { s.UserId, No = i + 1L, s.Score })
                .Skip((page - 1) * PageSize).Take(PageSize).ToList()
        };
    }

    private object SubmitScore(JObject message, long userId)
    {
        Board board = CurrentBoard(message);
        long score = Long(message, "Score");
        if (board == null || Text(message, "PeriodId") != board.PeriodId)
        {
            return Error(board == null ? 3000 : 3001);
        }
        Entry entry = board.Scores.Find(s => s.UserId == userId);
        if (entry == null)
        {
            board.Scores.Add(entry = new Entry { UserId = userId, Score = score, At = DateTime.UtcNow });
        }
        else if (score > entry.Score)
        {
            entry.Score = score;
            entry.At = DateTime.UtcNow;
        }
        return new { ErrorCode = 0, HighScore = entry.Score, Rank = board.Ranked().IndexOf(entry) + 1L, board.PeriodId };
    }

    // Finds the message's board and rolls it on to the period that holds the present moment.
    private Board CurrentBoard(JObject message)
    {
        long id = Long(message, "LeaderboardId");
        Board board = _data.Leaderboards.Find(b => b.Id == id);
        while (board != null && DateTime.UtcNow >= board.PeriodStart.AddDays(board.PeriodDays))
        {
            board.PeriodStart = board.PeriodStart.AddDays(board.PeriodDays);
            board.PeriodNumber++;
            board.Scores.Clear();
        }
        return board;
    }

    private object RegisterCurrency(JObject message, long userId)
    {
        Register(userId);
        return Error(0);
    }

    private Dictionary<string, long> Register(long userId)
    {
        if (!_wallets.TryGetValue(userId, out Dictionary<string, long> wallet))
        {
            _wallets[userId] = wallet = new Dictionary<string, long>();
        }
        _data.Currencies.ForEach(alias => wallet.TryAdd(alias, 0));
        return wallet;
    }

    // Takes value off the balance (0 only reads it); a negative value or a too low balance changes nothing (7001).
    private object Spend(long userId, string alias, long value)
    {
        long balance = 0;
        int error = !_wallets.TryGetValue(userId, out Dictionary<string, long> wallet) ? 7000
            : !wallet.TryGetValue(alias, out balance) ? 7002 : value < 0 || balance < value ? 7001 : 0;
        if (error == 0)
        {
            balance = wallet[alias] = balance - value;
        }
        return error == 0 || error == 7001 ? new { ErrorCode = error, CurrencyId = alias, NewCurrencyValue = balance } : Error(error);
    }

    private object BuyRegularPack(JObject message, long userId)
    {
        string packId = Text(message, "ItemPackId");
        long index = Long(message, "PriceIndex");
        ItemPack pack = _data.ItemPacks.Find(p => p.Id == packId);
        Price price = pack != null && index >= 0 && index < pack.Prices.Count ? pack.Prices[(int)index] : null;
        Dictionary<string, long> wallet = _wallets.GetValueOrDefault(userId);
        int error = pack == null ? 7003 : price == null ? 7004 : wallet == null ? 7000
            : wallet.GetValueOrDefault(price.CurrencyAliasId) < price.Value ? 7001 : 0;
        if (error != 0)
        {
            return Error(error);
        }
        wallet[price.CurrencyAliasId] -= price.Value;
        foreach (Price get in pack.ContainedCurrencyGet)
        {
            wallet[get.CurrencyAliasId] = wallet.GetValueOrDefault(get.CurrencyAliasId) + get.Value;
        }
        return new { ErrorCode = 0, ItemPackId = pack.Id, pack.ContainedItem, pack.ContainedCurrencyGet, ContainedPaid = new[] { price } };
    }

    private static object Error(int code) => new { ErrorCode = code };

    // A field as it enters the signed content: null or missing -> "", numbers as invariant strings.
    private static string Text(JObject message, string name)
    {
        JToken token = message[name];
        return token == null || token.Type == JTokenType.Null ? string.Empty
            : token is JValue value ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
    }

    private static long Long(JObject message, string name)
    {
        return message[name] is JValue { Value: long number } ? number : throw new FormatException(name + " is not a number");
    }

    private record Route(bool Auth, Func<JObject, long, object> Handle, params string[] Fields);
    private record Session(string Id, long UserId, DateTime ExpiredDt);
    private record Claim(long UserId, string VoucherCode, int CardPackageId, DateTime ClaimedDt);
    private class Entry { public long UserId; public long Score; public DateTime At; }

#pragma warning disable CS0649 // the seed's fields are filled by Newtonsoft from the data file
    private class Seed
    {
        public Game Game;
        public List<Account> Accounts = new List<Account>();
        public List<Voucher> Vouchers = new List<Voucher>();
        public List<Achievement> Achievements = new List<Achievement>();
        public List<Board> Leaderboards = new List<Board>();
        public List<string> Currencies = new List<string>();
        public List<ItemPack> ItemPacks = new List<ItemPack>();
        public Versions Versions = new Versions();
        public List<City> Cities = new List<City>();
    }

    private class Game { public long GameId; public string SecretKey; }
    private class Account { public string FbId; public long UserId; public string Email; }
    private class Voucher { public string Code; public int CardPackageId; public DateTime? ExpiresAt; public int MaxUses; public int Uses; }
    private class Achievement { public long Id; public string Name; public string Description; public string ImageUrl; public long Target; }
    private class Versions { public string MinimumVersion; public string LatestVersion; }
    private class City { public long Id; public string Name; public List<string> Times; }
    private class Price { public string CurrencyAliasId; public long Value; }
    private class Item { public string ItemId; public int Qty; }

    private class ItemPack
    {
        public string Id;
        public List<Price> Prices = new List<Price>();
        public List<Item> ContainedItem = new List<Item>();
        public List<Price> ContainedCurrencyGet = new List<Price>();
    }

    private class Board
    {
        public long Id;
        public string Name;
        public string IconUrl;
        public long PeriodNumber;
        public int PeriodDays;
        [JsonIgnore] public DateTime PeriodStart;
        [JsonIgnore] public List<Entry> Scores = new List<Entry>();

        public string PeriodId => Id + "-" + PeriodNumber;

        public List<Entry> Ranked() => Scores.OrderByDescending(s => s.Score).ThenBy(s => s.At).ThenBy(s => s.UserId).ToList();
    }
}
