// The example's `onyx` commands: public calls of the maker's SDK, each printing its callback's result.
using System;
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using Newtonsoft.Json;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Object;

public partial class ExampleSession
{
    /// <summary>
    /// Leaderboard calls go through this instance rather than through the singleton, and the cached
    /// boards below are created by it, so all leaderboard commands in a session share it.
    /// </summary>
    private readonly LeaderboardManager _leaderboards = new LeaderboardManager();
    private readonly MarketManager _market = new MarketManager();
    /// <summary>
    /// Boards by id, filled by Board on first use so that a later command reuses a board whose data
    /// or period is already loaded; this file only adds to it.
    /// </summary>
    private readonly Dictionary<string, LeaderboardObject> _boards = new Dictionary<string, LeaderboardObject>();

    /// <summary>
    /// Dispatches one `onyx` command: a[0] picks the call and later words are its arguments. Server
    /// calls go through Await, which runs frames until the SDK callback answers, and then print
    /// either the response error code or an ok/failed flag, followed by the JSON of the data the
    /// command is about.
    /// </summary>
    private void Onyx(string[] a)
    {
        OnyxManager onyx = OnyxManager.Instance;
        string call = Arg(a, 0);
        // These calls work without a signed-in user: the three panels and the locally built
        // inventory and shop. Every push- command is also let through, by the prefix test.
        string[] signedOut = { "achievement-panel", "leaderboard-panel", "market-panel", "inventory", "shop" };
        // For example, "achievements" while signed out prints the hint and returns before any SDK
        // call is made.
        if (!call.StartsWith("push-") && !signedOut.Contains(call) && !onyx.User.IsAuthenticated)
        {
            Write("onyx " + call + ": not signed in (login ACCOUNT, then click LoginRetryButton)");
            return;
        }
        switch (call)
        {
            case "achievements":
                // The collection is loaded in place. The callback carries only the response, so
                // the printed list is read from the collection after it has answered.
                AchievementCollection all = onyx.Achievement.GetAchievement();
                Await<ServerResponseMessage>(done => all.LoadData(done), r => Result(r, all.Achievements));
                break;
            case "achievement":
                AchievementObject one = onyx.Achievement.GetAchievement(Arg(a, 1));
                Await<bool>(done => one.LoadData(done), ok => Result(ok, one));
                break;
            case "achievement-progress":
                AchievementObject progress = onyx.Achievement.GetAchievement(Arg(a, 1));
                // The achievement object's bool callback reports success, and the object itself is
                // printed afterwards. The parsed number is passed without the long cast that
                // achievement-send applies.
                Await<bool>(done => progress.SendProgress(Number(a, 2), done), ok => Result(ok, progress));
                break;
            case "achievement-send":
                // The manager-level send takes the id and a long amount; the response serves as
                // both the status and the printed data.
                Await<ServerResponseMessage>(done => onyx.Achievement.SendProgress(Arg(a, 1), (long)Number(a, 2), done), r => Result(r, r));
                break;
            // A second word of "hide" hides the panel; any other word shows it.
            case "achievement-panel": Panel(Arg(a, 1), onyx.Achievement.ShowAchievementUI, onyx.Achievement.HideAchievementUI); break;
            case "leaderboards":
                // A new collection is created on every call; unlike single boards, it is not
                // cached.
                LeaderboardCollection boards = _leaderboards.CreateLeaderboards();
                Await<bool>(done => boards.LoadData(done), ok => Result(ok, boards.Leaderboards));
                break;
            case "leaderboard":
                LeaderboardObject board = Board(Arg(a, 1));
                Await<ServerResponseMessage>(done => board.LoadData(done), r => Result(r, board));
                break;
            case "leaderboard-page":
                LeaderboardObject paged = Board(Arg(a, 1));
                // The page index is the parsed number truncated to int.
                int page = (int)Number(a, 2);
                Await<ServerResponseMessage>(done => paged.LoadPage(page, done),
                    r => Result(r, new { paged.YourRank, paged.YourScore, paged.PeriodId, Rows = paged.Pages.Count > page ? paged.Pages[page].Rows : null }));
                break;
            case "leaderboard-score":
                // Period loads the board first when it has no period id yet, since the score is
                // sent for a period.
                LeaderboardObject scored = Period(Arg(a, 1));
                Await<ServerResponseMessage>(done => scored.SendScore((long)Number(a, 2), done), r => Result(r, r));
                break;
            case "leaderboard-send":
                LeaderboardObject sent = Period(Arg(a, 1));
                // The score is sent through the manager with the board's id and period id, not
                // through the board object.
                Await<ServerResponseMessage>(done => _leaderboards.SendScore((long)Number(a, 2), sent.Id, sent.PeriodId, done), r => Result(r, r));
                break;
            case "leaderboard-panel":
                // "show" opens the default leaderboard panel. Any other word except "hide" is
                // taken as a board id and opens that board's panel. With "hide" the show delegate
                // is built but never called.
                Panel(Arg(a, 1), a[1] == "show" ? _leaderboards.ShowLeaderboardUI : () => _leaderboards.ShowLeaderboardUI(a[1]), _leaderboards.HideAchievementUI);
                break;
            case "currency-register":
                Await<ServerResponseMessage>(done => _market.RegisterNewUserCurrency(done), r => Result(r, r));
                break;
            case "currency":
                Await<ServerResponseMessage>(done => _market.GetCurrencyValue(Arg(a, 1), done), r => Result(r, r));
                break;
            case "spend":
                Await<ServerResponseMessage>(done => _market.SpendCurrencyValue(Arg(a, 1), (long)Number(a, 2), done), r => Result(r, r));
                break;
            case "buy":
                // The pack is built locally from the id and the price, truncated to int, and is
                // not kept after the purchase.
                ItemPackRegObject pack = new ItemPackRegObject { Id = Arg(a, 1), Price = (int)Number(a, 2) };
                Await<ServerResponseMessage>(done => pack.BuyPack(done), r => Result(r, r));
                break;
            case "market-panel": Panel(Arg(a, 1), _market.ShowMarketUI, _market.HideMarketUI); break;
            // Inventory and shop are built locally and serialized at once, with no server wait,
            // which is why they are allowed while signed out.
            case "inventory": Write("inventory " + JsonConvert.SerializeObject(_market.CreateInventory())); break;
            case "shop": Write("shop " + JsonConvert.SerializeObject(_market.CreateRegShop())); break;
            // The push calls go straight to the notification manager and print nothing themselves.
            case "push-subscribe": onyx.Notification.SetSubscription(OnOff(Arg(a, 1))); break;
            case "push-tag": onyx.Notification.AddTag(Arg(a, 1), Arg(a, 2)); break;
            case "push-untag": onyx.Notification.RemoveTag(Arg(a, 1)); break;
            // a[1] is the string argument; the words from index 2 on form the list argument.
            case "push-post": onyx.Notification.PostNotification(a.Skip(2).ToList(), Arg(a, 1)); break;
            default: Write("Unknown onyx call '" + call + "'"); break;
        }
    }

    /// <summary>
    /// Shows (show, or a board id) or hides a panel, runs a few frames (a destroy is done at the end of a
    /// frame; a board panel loads its board) and lists the panels shown.
    /// </summary>
    private void Panel(string how, Action show, Action hide)
    {
        (how == "hide" ? hide : show)();
        // Runs the host for a short time so that end-of-frame destroys and a board panel's load
        // can take effect before the scene is listed.
        Host.Run(0.1f);
        // Spawned copies are recognised by the "(Clone)" suffix. Click particle copies are left
        // out because they appear on every click and are not panels.
        string[] panels = Host.Objects.Where(o => o.name.EndsWith("(Clone)") && o.name != "ClickParticle(Clone)").Select(o => o.name).ToArray();
        Write("panels shown: " + (panels.Length == 0 ? "none" : string.Join(", ", panels)));
    }

    private LeaderboardObject Board(string id)
    {
        // On a miss the board is created and stored, so every later command with the same id gets
        // the same object.
        if (!_boards.TryGetValue(id, out LeaderboardObject board))
        {
            _boards[id] = board = _leaderboards.CreateLeaderboard(id);
        }
        return board;
    }

    /// <summary>The board with its current period loaded (a score is sent for a period).</summary>
    private LeaderboardObject Period(string id)
    {
        LeaderboardObject board = Board(id);
        // The data is loaded only while PeriodId is null, so a cached board skips this on later
        // score commands. If the load gets no answer, Await prints "(no answer)" and the board is
        // still returned with a null period.
        if (board.PeriodId == null)
        {
            Await<ServerResponseMessage>(done => board.LoadData(done), r => Write("(loaded period: ErrorCode " + r.ErrorCode + ", " + board.PeriodId + ")"));
        }
        return board;
    }

    /// <summary>Makes the call and runs frames (up to 10 s) until its callback has answered.</summary>
    private void Await<T>(Action<Action<T>> call, Action<T> report)
    {
        // Both locals are captured by the callback closure. If the SDK calls back synchronously
        // inside call, answered is already true and the loop below does not step at all.
        bool answered = false;
        T result = default(T);
        call(r =>
        {
            result = r;
            answered = true;
        });
        // At most 300 Host.Step calls; the loop stops at the first step after which the callback
        // has set answered.
        for (int frame = 0; !answered && frame < 300; frame++)
        {
            Host.Step();
        }
        // A callback that arrives after the frame cap still writes to the closure, but nothing
        // reports it.
        if (answered)
        {
            report(result);
        }
        else
        {
            Write("(no answer)");
        }
    }

    private void Result(ServerResponseMessage response, object data)
    {
        // Error code 0 is marked ok: code 0 prints "ErrorCode 0 (ok) {...}", code 5 prints
        // "ErrorCode 5 {...}".
        Write("ErrorCode " + response.ErrorCode + (response.ErrorCode == 0 ? " (ok) " : " ") + JsonConvert.SerializeObject(data));
    }

    /// <summary>
    /// Used for SDK calls whose callback carries only a success flag.
    /// </summary>
    private void Result(bool ok, object data)
    {
        Write((ok ? "ok " : "failed ") + JsonConvert.SerializeObject(data));
    }
}
