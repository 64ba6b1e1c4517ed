/*
 * Drives the main menu as a player would, through Play's text commands after signing in, then
 * checks labels, open canvases, scenes and the values the game leaves in the Firebase Realtime
 * Database. Every test begins with Host.Start or Play.SignedIn, which start a new run of the app.
 * The helpers here read that state by object name, database path or ranking-row cell. The cases
 * cover a game left unfinished on an earlier run, language and sound switches, the profile
 * ranking, mail rewards, the hidden skin, matchmaking through the waitings and playings nodes, and
 * leaving the menu.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Auth;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTests
{
    /// <summary>
    /// Needs a signed-in user: CurrentUser is null after sign-out, so read this only once a test
    /// has logged in.
    /// </summary>
    static string Uid => FirebaseAuth.DefaultInstance.CurrentUser.UserId;
    static string Json(object o) => JsonUtility.ToJson(o);
    static User Ann(int lp) => new User("Ann") { LP = lp };
    static void Remove(string path) => PlayerLoop.Run(() => Play.Db(path).RemoveValueAsync());
    static T Get<T>(string name) => Play.Object(name).GetComponent<T>();
    /// <summary>
    /// Ranking rows are objects named Rank1, Rank2 and so on. In each row, child 2 holds the tier
    /// and LP text and child 4 the name.
    /// </summary>
    static Transform Row(int i) => Play.Object("Rank" + i).transform;
    static string Cell(int i, int child) => Row(i).GetChild(child).GetComponent<Text>().text;
    /// <summary>
    /// The database hands back a node with children as a dictionary of key to value, so this cast
    /// only fits paths that have children.
    /// </summary>
    static Dictionary<string, object> Node(string path) => (Dictionary<string, object>)Play.Value(path);
    /// <summary>
    /// Find with an always-true test gives the first key, which is the room's push key when only
    /// one waiting room exists.
    /// </summary>
    static string OnlyKey(string path) => new List<string>(Node(path).Keys).Find(k => true);

    // A user record with its games played and LP, written where GameManager keeps it.
    static void SetMe(int win, int lose, int lp, params int[] skins) => Play.Write("users/" + Uid,
        Json(new User(Play.Me.UserName) { Win = win, Lose = lose, LP = lp, SkinList = new List<int>(skins) { 0 } }));

    [Fact]
    public void StartLabelsThePlaysTheIntroAndChargesAGameLeftUnfinished()
    {
        Host.Start();
        Play.SignUp("Bob", "bob@mail.com");
        // The room copy holds 100 LP, but the charge works from the user record: a fresh account
        // ends at -30 LP and one loss, both in memory and in the database. Only the user's side of
        // the unfinished room is removed; the other side stays.
        Play.Write("playings/-r1", "{\"host\":" + Json(new User("Bob") { LP = 100 }) + ",\"visitor\":" + Json(Ann(0)) + "}");
        Play.Do("set email_Input.text bob@mail.com", "set password_Input.text secret1", "call AuthGui.OnLogin");
        Assert.Equal("Main", Play.Scene);
        Assert.Equal(("Single", "Multi", "Shop", "On", "Log out"),
            (Play.Text("uSinglePlayText"), Play.Text("uMultiPlayText"), Play.Text("uShopText"), Play.Text("uMusicOn"), Play.Text("uLogoutText")));
        Assert.True(Get<Animation>("MainGui").isPlaying);
        Assert.Equal((-30, 1), (Play.Me.LP, Play.Me.Lose));
        Assert.Equal(-30L, Play.Value("users/" + Uid + "/LP"));
        Assert.Null(Play.Value("playings/-r1/host"));
        Assert.Equal("Ann", Play.Value("playings/-r1/visitor/UserName"));
    }

    [Fact]
    public void AGameLeftAsVisitorIsChargedToo()
    {
        Host.Start();
        Play.SignUp("Bo B", "bob@mail.com");
        // The nickname "Bo B" and the room's "bob" differ in case and spacing, yet the room's
        // visitor side is still charged to this user and removed.
        Play.Write("playings/-r1", "{\"host\":" + Json(Ann(0)) + ",\"visitor\":" + Json(new User("bob")) + "}");
        Play.Do("set email_Input.text bob@mail.com", "set password_Input.text secret1", "call AuthGui.OnLogin");
        Assert.Equal((-30, 1), (Play.Me.LP, Play.Me.Lose));
        Assert.Null(Play.Value("playings/-r1/visitor"));
        Assert.NotNull(Play.Value("playings/-r1/host"));
    }

    [Fact]
    public void TheLanguageDropdownRelabelsAndIsStored()
    {
        Play.SignedIn();
        // Dropdown value 1 picks Korean and 0 picks English. The choice is stored as the
        // SystemLanguage number under the Language key of ObscuredPrefs.
        Play.Do("set uLanguage.value 1", "call MainGui.SetLanguage");
        Assert.Equal(("혼자놀기", "들림", "로그아웃"), (Play.Text("uSinglePlayText"), Play.Text("uMusicOn"), Play.Text("uLogoutText")));
        Assert.Equal((int)SystemLanguage.Korean, ObscuredPrefs.GetInt("Language", 0));
        Play.Do("set uLanguage.value 0", "call MainGui.SetLanguage");
        Assert.Equal("Single", Play.Text("uSinglePlayText"));
        Assert.Equal((int)SystemLanguage.English, ObscuredPrefs.GetInt("Language", 0));
    }

    [Fact]
    public void MusicAndSoundSwitchOffAndOn()
    {
        Play.SignedIn();
        // Each call flips its switch. Both are off here, which mutes the music source and greys
        // the Off labels; calling MusicOn again turns music back on with a white On label.
        Play.Do("call MainGui.MusicOn", "call MainGui.SoundOn");
        Assert.False(SoundManager.Instance.IsMusicOn || SoundManager.Instance.IsSoundOn);
        Assert.True(SoundManager.Instance.musicSource.mute);
        Assert.Equal(("Off", "Off"), (Play.Text("uMusicOn"), Play.Text("uSoundOn")));
        Assert.Equal(Color.gray, Get<Text>("uSoundOn").color);
        Play.Do("call MainGui.MusicOn");
        Assert.True(SoundManager.Instance.IsMusicOn);
        Assert.Equal(("On", Color.white), (Play.Text("uMusicOn"), Get<Text>("uMusicOn").color));
    }

    [Fact]
    public void TheProfileShowsTheTop100AndOwnRank()
    {
        Play.SignedIn();
        // Leader maps names to LP. Opening the profile adds the user's own 1200 there, sorts the
        // entries descending and fills one row per entry, hiding row 4 since only three exist. 6
        // wins of 10 games gives 60%, and the user ranks second. 2700 shows as Master, 1200 as
        // Gold and 300 as Bronze.
        Play.Write("Leader", "{\"Ann\":2700,\"Cid\":300}");
        SetMe(6, 4, 1200);
        Play.Do("call MainGui.OnProfile");
        Assert.True(Play.Open("uProfile_Canvas"));
        Assert.Equal(("Bob", "60%", "Gold", "1200 LP"),
            (Play.Text("uUserName"), Play.Text("uWinRateText"), Play.Text("uTierText"), Play.Text("uLeaguePointText")));
        Assert.Equal("Gold", Get<Image>("uTierIcon").sprite.name);
        Assert.Equal(1200L, Play.Value("Leader/Bob"));
        Assert.Equal(("Master 2700 LP", "Ann"), (Cell(1, 2), Cell(1, 4)));
        Assert.Equal(("Gold 1200 LP", "Bob"), (Cell(2, 2), Cell(2, 4)));
        Assert.Equal(("Bronze 300 LP", "Cid"), (Cell(3, 2), Cell(3, 4)));
        Assert.False(Row(4).gameObject.activeSelf);
        Assert.Equal(("2", "Gold 1200 LP"), (Play.Text("uMyRankText"), Play.Text("uRankMyTierText")));
    }

    [Fact]
    public void RankIsAPercentagePast999AndNoneUnderTenGames()
    {
        Play.SignedIn();
        // Nine games is under ten, so the user is unranked: nothing is written to Leader, no rows
        // show and the rank is "-".
        SetMe(5, 4, 1200);
        Play.Do("call MainGui.OnProfile");
        Assert.Null(Play.Value("Leader"));
        Assert.False(Row(1).gameObject.activeSelf);
        Assert.Equal(("-", "Unranked"), (Play.Text("uMyRankText"), Play.Text("uRankMyTierText")));
        var leader = new List<string>();
        // u0 to u998 get 2000 to 2998 LP and the other thousand get 100 LP. With ten games, the
        // user's 1200 joins them below 999 higher entries, so the rank is 1000 of 2000. Past 999,
        // that shows as 1000/2000 = 50%. Row 1 is u998 at 2998, and row 100 is u899, 99 places
        // lower.
        for (int i = 0; i < 1999; i++)
            leader.Add("\"u" + i + "\":" + (i < 999 ? 2000 + i : 100));
        Play.Write("Leader", "{" + string.Join(",", leader) + "}");
        SetMe(6, 4, 1200);
        Play.Do("call MainGui.OnProfile");
        Assert.Equal("50%", Play.Text("uMyRankText"));
        Assert.Equal(("Master 2998 LP", "u998"), (Cell(1, 2), Cell(1, 4)));
        Assert.Equal("u899", Cell(100, 4));
    }

    [Fact]
    public void AnUnreadMailPaysItsGoldAndSkinAndCanBeDeleted()
    {
        Play.SignedIn();
        // The PostBox arguments here are sender, text, skin, gold and a read flag. The count shows
        // unread over total, so 1/2, and the unread mail is the first clone, with the closed icon.
        Play.Write("PostBox/Bob/-m1", Json(new PostBox("Admin", "Hi", 3, 500, false)));
        Play.Write("PostBox/Bob/-m2", Json(new PostBox("Ann", "Yo", 0, 0, true)));
        Play.Do("call MainGui.OnLoadPostBox");
        Assert.True(Play.Open("uPostBoxCanvas"));
        Assert.Equal("1/2", Play.Text("uMailCountText"));
        Transform mail = Play.Object("uMailPrefab(Clone)").transform;
        Assert.Equal("mailClose", mail.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal(("From. Admin", "Hi"), (mail.GetChild(1).GetComponent<Text>().text, mail.GetChild(2).GetComponent<Text>().text));
        // Opening the unread mail pays 500 gold, adds and equips skin 3, writes the gold to the
        // user record and sets the mail's r field to true. Opening it again shows Recieved and
        // pays nothing more.
        Play.Do("click uMailPrefab(Clone) 0");
        Assert.True(Play.Open("uMailCanvas"));
        Assert.Equal(("500 B", "Astronaut Teemo"), (Play.Text("uMailGoldText"), Play.Text("uMailSkinText")));
        Assert.Equal((500, 3), (Play.Me.Gold, Play.Me.EquipedSkin));
        Assert.Contains(3, Play.Me.SkinList);
        Assert.Equal(500L, Play.Value("users/" + Uid + "/Gold"));
        Assert.Equal(true, Play.Value("PostBox/Bob/-m1/r"));
        Play.Do("click uMailPrefab(Clone) 0");
        Assert.Equal(("Recieved", 500), (Play.Text("uMailGoldText"), Play.Me.Gold));
        // Deleting removes the mail open in the mail canvas. The remaining, already read mail
        // shows the open icon, and the count becomes 0/1.
        Play.Do("call MainGui.OnDeleteMail");
        Assert.Null(Play.Value("PostBox/Bob/-m1"));
        Assert.Equal("0/1", Play.Text("uMailCountText"));
        Assert.Equal("mailOpen", Play.Object("uMailPrefab(Clone)").transform.GetChild(0).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AnOwnedSkinPaysItsCostAndAReadMailShowsItsRewardsReceived()
    {
        Play.SignedIn();
        // The user already owns skin 3, so a mail with that skin pays its Cost in gold instead.
        // The gold line is empty since the mail carries no gold.
        SetMe(0, 0, 0, 3);
        Play.Write("PostBox/Bob/-m1", Json(new PostBox("Admin", "Hi", 3, 0, false)));
        Play.Write("PostBox/Bob/-m2", Json(new PostBox("Ann", "Yo", 1, 100, true)));
        Play.Do("call MainGui.OnLoadPostBox", "click uMailPrefab(Clone) 0");
        Assert.Equal(GameConsts.Skins[3].Cost, Play.Me.Gold);
        Assert.Equal(("", "Astronaut Teemo"), (Play.Text("uMailGoldText"), Play.Text("uMailSkinText")));
        // A mail already read on arrival shows both rewards as Recieved in grey and pays nothing.
        Play.Do("click uMailPrefab(Clone) 1");
        Assert.Equal(("Recieved", "Recieved"), (Play.Text("uMailGoldText"), Play.Text("uMailSkinText")));
        Assert.Equal(Color.gray, Get<Text>("uMailGoldText").color);
        Assert.Equal(GameConsts.Skins[3].Cost, Play.Me.Gold);
        // Delete the open mail, open the one left as index 0, then delete it too, so none remain.
        Play.Do("call MainGui.OnDeleteMail", "click uMailPrefab(Clone) 0", "call MainGui.OnDeleteMail");
        Assert.Equal("0/0", Play.Text("uMailCountText"));
        Assert.Null(Play.Object("uMailPrefab(Clone)"));
    }

    [Fact]
    public void TenTapsFindTheHiddenSkinOnce()
    {
        Play.SignedIn();
        // Nine taps leave the canvas shut and the tenth opens it. Taking the skin equips 17, adds
        // it to the list and closes both canvases, and a later tap does not reopen the canvas.
        for (int i = 0; i < 9; i++)
            Play.Do("call MainGui.TryToGetHiddenSkin");
        Assert.False(Play.Open("uGetHiddenSkinCanvas"));
        Play.Do("call MainGui.TryToGetHiddenSkin");
        Assert.True(Play.Open("uGetHiddenSkinCanvas"));
        Play.Do("call MainGui.GetHiddenSkin");
        Assert.False(Play.Open("uGetHiddenSkinCanvas") || Play.Open("img_buffering"));
        Assert.Equal(17L, Play.Value("users/" + Uid + "/EquipedSkin"));
        Assert.Contains(17, Play.Me.SkinList);
        Play.Do("call MainGui.TryToGetHiddenSkin");
        Assert.False(Play.Open("uGetHiddenSkinCanvas"));
    }

    [Fact]
    public void WithNobodyWaitingTheUserHostsAndCanCancelOrQuit()
    {
        Play.SignedIn();
        // With no waiting room, the user hosts one under a push key in waitings. Cancelling
        // removes it and gives back the Multi button, and quitting while waiting removes it too.
        Play.Do("call MainGui.OnMultiPlay");
        Assert.True(Play.Open("uFindingMatch") && Get<Button>("uCancelMatchBtn").interactable);
        Assert.Equal("Bob", Play.Value("waitings/" + OnlyKey("waitings") + "/host/UserName"));
        Play.Do("call MainGui.OnCancelFindMatch");
        Assert.Null(Play.Value("waitings"));
        Assert.False(Play.Open("uFindingMatch"));
        Assert.True(Get<Button>("uMultiPlayBtn").interactable);
        Play.Do("call MainGui.OnMultiPlay", "quit");
        Assert.Null(Play.Value("waitings"));
    }

    [Fact]
    public void AWaitingHostInRangeIsJoinedAndFiveSecondsLaterTheGameOpens()
    {
        Play.SignedIn();
        // A waiting host at 50 LP is in range of the new account's LP. The waiting entry moves to
        // playings under the same key with the user as visitor. The scene changes about five
        // seconds later: still Main at 4.5, MultiPlay by 5.5, with the host as opponent.
        Play.Write("waitings/-w1/host", Json(Ann(50)));
        Play.Do("call MainGui.OnMultiPlay");
        Assert.Null(Play.Value("waitings"));
        Assert.Equal(("Ann", "Bob"), (Play.Value("playings/-w1/host/UserName"), Play.Value("playings/-w1/visitor/UserName")));
        Play.Do("wait 4.5");
        Assert.Equal("Main", Play.Scene);
        Play.Do("wait 1");
        Assert.Equal("MultiPlay", Play.Scene);
        Assert.Equal("Ann", GameManager.Instance.Opponent.UserName);
        Assert.False(GameManager.Instance.IsHost);
    }

    [Fact]
    public void AFailedSearchOrJoinGivesTheMenuBack()
    {
        Play.SignedIn();
        // A denied path at waitings ends the search at once. A denied write at playings ends the
        // join, and the menu is back within five seconds.
        Play.Deny("waitings");
        Play.Do("call MainGui.OnMultiPlay");
        Assert.True(!Play.Open("uFindingMatch") && Get<Button>("uMultiPlayBtn").interactable);
        Play.SignedIn();
        Play.Write("waitings/-w1/host", Json(Ann(50)));
        Play.Deny("playings");
        Play.Do("call MainGui.OnMultiPlay", "wait 5");
        Assert.True(!Play.Open("uFindingMatch") && Get<Button>("uMultiPlayBtn").interactable);
    }

    [Fact]
    public void AVisitorWhoLostTheRoomToAnotherSearchesAgain()
    {
        Play.SignedIn();
        Play.Write("waitings/-w1/host", Json(Ann(50)));
        Play.Do("call MainGui.OnMultiPlay");
        // Another visitor overwrites the room's visitor before five seconds pass, so the user
        // stays in Main and starts hosting a fresh waiting room.
        Play.Write("playings/-w1/visitor", Json(new User("Cid")));
        Play.Do("wait 5");
        Assert.Equal("Main", Play.Scene);
        Assert.Equal("Bob", Play.Value("waitings/" + OnlyKey("waitings") + "/host/UserName"));
    }

    [Fact]
    public void AHostWhoseRoomGetsAVisitorOpensTheGame()
    {
        Play.SignedIn();
        Play.Do("call MainGui.OnMultiPlay");
        string key = OnlyKey("waitings");
        // Removing the waiting entry disables Cancel. Once playings under the same key gets both
        // sides, the user opens the game as host.
        Remove("waitings/" + key);
        Assert.False(Get<Button>("uCancelMatchBtn").interactable);
        Play.Write("playings/" + key, "{\"host\":" + Json(Play.Me) + ",\"visitor\":" + Json(Ann(0)) + "}");
        Play.Do("wait 5");
        Assert.Equal("MultiPlay", Play.Scene);
        Assert.Equal("Ann", GameManager.Instance.Opponent.UserName);
        Assert.True(GameManager.Instance.IsHost);
    }

    [Fact]
    public void After30SecondsTheSearchWidens()
    {
        Play.SignedIn();
        // A host at 150 LP is out of range at first, so the user also hosts, giving two entries.
        // Between 29 and 31 seconds the search widens, joins that host and removes both waiting
        // entries.
        Play.Write("waitings/-w1/host", Json(Ann(150)));
        Play.Do("call MainGui.OnMultiPlay");
        Assert.Equal(2, Node("waitings").Count);
        Play.Do("wait 29");
        Assert.Equal(2, Node("waitings").Count);
        Play.Do("wait 2");
        Assert.Null(Play.Value("waitings"));
        Assert.Equal("Bob", Play.Value("playings/-w1/visitor/UserName"));
        Play.Do("wait 5");
        Assert.Equal("MultiPlay", Play.Scene);
    }

    [Fact]
    public void SignOutFacebookAndShop()
    {
        Play.SignedIn();
        // GoToFacebook only prints the page address here. SignOut returns to the Authentication
        // scene with sign-in shown and no current user.
        Assert.Contains("https://www.facebook.com/examplestudio/", Play.Printed(() => Play.Do("call MainGui.GoToFacebook")));
        Play.Do("call MainGui.SignOut");
        Assert.Equal("Authentication", Play.Scene);
        Assert.True(Play.Open("signin_Canvas"));
        Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
        Play.SignedIn();
        Play.Do("call MainGui.GoToShop");
        Assert.Equal("Shop", Play.Scene);
    }
}
