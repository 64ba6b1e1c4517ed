// The room calls a battle scene makes, and the rules and data it rests on.
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;
using Xunit;

public class RulesTests
{
    static GameManager Game => GameManager.Instance;

    [Fact]
    public void AHostsRoomHearsChatAndBattleLogUntilItsGameEndsThenGoes()
    {
        Play.SignedIn("Bob");
        Play.Do("call GameManager.MakeCustomMatch");
        // MakeCustomMatch makes a single playings room with the user as host; writing a visitor
        // completes it.
        string room = "playings/" + Assert.Single((Dictionary<string, object>)Play.Value("playings")).Key;
        Assert.Equal("Bob", Play.Value(room + "/host/UserName"));
        Play.Write(room + "/visitor", JsonUtility.ToJson(new User("Ann")));
        Assert.True(Game.IsHost);

        var heard = new List<string>();
        // The handlers decode the raw JSON of each added child: chat lines by fields n and m,
        // battle entries by n, b (a BattleLog number) and p.
        EventHandler<ChildChangedEventArgs> chat = (s, e) =>
        {
            var line = JsonUtility.FromJson<ChatData>(e.Snapshot.GetRawJsonValue());
            heard.Add(line.n + ": " + line.m);
        };
        EventHandler<ChildChangedEventArgs> log = (s, e) =>
        {
            var entry = JsonUtility.FromJson<BattleHistory>(e.Snapshot.GetRawJsonValue());
            heard.Add($"{entry.n} {(BattleLog)entry.b} {entry.p}");
        };
        // MultiPlaySettings hooks the handlers to the room's chat and battle-log children. The
        // user's own sends are heard as well as the other side's writes, in the order made.
        PlayerLoop.Run(() => Game.MultiPlaySettings(chat, log));
        PlayerLoop.Run(() => Game.SendChat(new ChatData("Bob", "hi")));
        Play.Write(room + "/BattleLog/a", JsonUtility.ToJson(new BattleHistory(BattleLog.Move, "Ann", 7)));
        PlayerLoop.Run(() => Game.SendBattleHistory(new BattleHistory(BattleLog.Attack, "Bob", 3)));
        Assert.Equal(new[] { "Bob: hi", "Ann Move 7", "Bob Attack 3" }, heard);
        // GameEnd unhooks both handlers, so later writes add nothing, and it removes only the host
        // side. DestroyRoom then removes the whole room.
        PlayerLoop.Run(() => Game.GameEnd(chat, log));
        Play.Write(room + "/Message/z", JsonUtility.ToJson(new ChatData("Ann", "bye")));
        Play.Write(room + "/BattleLog/z", JsonUtility.ToJson(new BattleHistory(BattleLog.Surrender, "Ann", 0)));
        Assert.Equal(3, heard.Count);
        Assert.Null(Play.Value(room + "/host"));
        Assert.Equal("Ann", Play.Value(room + "/visitor/UserName"));
        PlayerLoop.Run(() => Game.DestroyRoom(task => { }));
        Assert.Null(Play.Value(room));
    }

    [Fact]
    public void AVisitorJoinsARoomGoesToTheBattleScenesAndLeavesOnlyItsSide()
    {
        Play.SignedIn("Bob");
        Play.Do("call GameManager.MakeCustomMatch");
        string hosted = "playings/" + Assert.Single((Dictionary<string, object>)Play.Value("playings")).Key;
        Play.Write(hosted + "/visitor", JsonUtility.ToJson(new User("Cy")));
        Assert.True(Game.IsHost);
        // The hosted room is ended and destroyed first, so the join below starts with no room of
        // the user's own.
        PlayerLoop.Run(() => Game.GameEnd((s, e) => { }, (s, e) => { }));
        PlayerLoop.Run(() => Game.DestroyRoom(task => { }));
        Play.Write("playings/r1/host", JsonUtility.ToJson(new User("Ann")));
        // JoinCustomMatch fills the visitor side of room r1 and clears IsHost; ending as visitor
        // removes only that side.
        Play.Do("call GameManager.JoinCustomMatch r1", "call GameManager.GoToMultiPlay");
        Assert.Equal(("Ann", "Bob"), (Play.Value("playings/r1/host/UserName"), Play.Value("playings/r1/visitor/UserName")));
        Assert.False(Game.IsHost);
        Assert.Equal("MultiPlay", Play.Scene);
        PlayerLoop.Run(() => Game.GameEnd((s, e) => { }, (s, e) => { }));
        Assert.Null(Play.Value("playings/r1/visitor"));
        Assert.Equal("Ann", Play.Value("playings/r1/host/UserName"));
        Play.Do("call GameManager.GoToSinglePlay");
        Assert.Equal("SinglePlay", Play.Scene);
    }

    [Fact]
    public void WinnerAndLoserLPFollowTheBandAndTheLPDifference()
    {
        var cases = new[]
        {
            (0, 0, 23, -15), (0, 200, 29, -9), (400, 0, 21, -17), (700, 749, 20, -12),
            (1200, 1100, 14, -14), (1200, 1300, 22, -6), (1800, 1850, 17, -8),
            (2200, 2100, 6, -7), (2700, 0, 4, -2), (3100, 9000, 2, -3)
        };
        // Each case is my LP, opponent LP, winner LP and loser LP, with the third argument false.
        // The tuple carries both LPs so a failure names its case. At 1200 against 1100 the result
        // is +14 and -14; against 1300 it is +22 and -6. With true, the values are 50 and -30
        // whatever the LP.
        foreach (var (me, opponent, win, lose) in cases)
            Assert.Equal((me, opponent, win, lose),
                (me, opponent, GameConsts.GetWinnerLP(me, opponent, false), GameConsts.GetLoserLP(me, opponent, false)));
        Assert.Equal((50, -30), (GameConsts.GetWinnerLP(0, 3000, true), GameConsts.GetLoserLP(3000, 0, true)));
    }

    [Fact]
    public void TheRewardIsOnlyEverAListedAmount()
    {
        // 20000 rolls must make each of the seven listed amounts appear, and any other amount
        // fails the set comparison.
        var rolled = new HashSet<int>();
        for (int i = 0; i < 20000; i++)
            rolled.Add(GameConsts.GetReward());
        Assert.Equal(new HashSet<int> { 50, 100, 150, 200, 300, 400, 500 }, rolled);
    }

    [Fact]
    public void TextsFollowTheLanguageAndFallBackToEnglish()
    {
        Host.Start();
        // Korean has its own texts; Japanese has none, so the English text is used.
        Play.Do("call GameManager.SetLanguage Korean");
        Assert.Equal("로그인", Strings.SignIn.value);
        Play.Do("call GameManager.SetLanguage Japanese");
        Assert.Equal("Sign in", Strings.SignIn.value);
    }

    [Fact]
    public void AChatLineShowsItsTimeAndColoursTheUserAndTheOpponent()
    {
        Play.SignedIn("Bob");
        // A local file time becomes [HH:mm]. The signed-in user's name gets one colour, any other
        // name another, and the message is white.
        long morning = new DateTime(2024, 5, 6, 9, 41, 0, DateTimeKind.Local).ToFileTime();
        Assert.Equal("<color=#f27751ff>[09:41]</color> <color=#69beebff>Bob</color> : <color=white>hi</color>",
            new ChatData("Bob", "hi") { ft = morning }.Value);
        Assert.Contains("<color=#eb6272ff>Ann</color> : <color=white>yo</color>", new ChatData("Ann", "yo").Value);
    }

    [Fact]
    public void TestLogsAChatLineAsJson()
    {
        Host.Start();
        string printed = Play.Printed(() =>
        {
            // Test's Start runs on the frame after it is added and prints a chat line as JSON: a
            // numeric ft, sender GM and a fixed message.
            PlayerLoop.Run(() => new GameObject("Test").AddComponent<Test>());
            PlayerLoop.Frame();
        });
        Assert.Matches("(?m)^{\"ft\":\\d+,\"n\":\"GM\",\"m\":\"버그수정중\"}$", printed);
    }
}
