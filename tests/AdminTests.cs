/*
 * Tests the admin screen and how a player's game reacts to changes in maintenance, version and
 * notices. Scripts are driven by Play.Do command strings, and the database is read with Play.Value
 * and written with Play.Write. Every test begins a new session through SignInAdmin or
 * Play.SignedIn. Several assertions compare tuples, so a single failure shows all the related
 * values at once.
 */
using System.Collections.Generic;
using Firebase.Auth;
using UnityEngine;
using Xunit;

public class AdminTests
{
    /// <summary>
    /// Signing up with this address puts the account on the Admin scene instead of Main, as
    /// AuthTests checks.
    /// </summary>
    const string AdminEmail = "admin@game-admin.example";

    /// <summary>
    /// Looked up again on every use, so it returns whichever controller is live after a scene load.
    /// </summary>
    static AdminController Admin => Play.Object("AdminController").GetComponent<AdminController>();

    // A new run with the player Bob's account, then the admin signed in: the admin screen is open.
    static void SignInAdmin()
    {
        Host.Start();
        // The player account is made first, so FindUser and SendPost in the later tests have a
        // user to act on.
        Play.SignUp("Bob", "bob@mail.com");
        Play.SignUp("Boss", AdminEmail);
        Play.Do("call AuthGui.OnLogin");
    }

    [Fact]
    public void StartFillsMaintenanceAndVersionFromTheDatabase()
    {
        SignInAdmin();
        // The starting values are maintenance off, an empty message and version 1.0.
        Assert.Equal((false, "", "1.0"), (Admin.maintenance.isOn, Admin.maintenanceMessage.text, Admin.versionInput.text));
        Assert.False(Play.Open("img_buffering"));
        // These writes change only the database. InitializeMyUser then runs again, and the three
        // fields must show the new values.
        Play.Write("Maintenance", "{\"Value\":true,\"Message\":\"Back at noon\"}");
        Play.Write("Version/Value", "\"1.2\"");
        Play.Do("call GameManager.InitializeMyUser");
        Assert.Equal((true, "Back at noon", "1.2"), (Admin.maintenance.isOn, Admin.maintenanceMessage.text, Admin.versionInput.text));
    }

    [Fact]
    public void ANoticeIsWrittenAndShownOnAPlayersBoard()
    {
        SignInAdmin();
        Play.Do("set noticeInput.text Hello all", "call AdminController.InputNotice");
        // InputNotice stores the field's text under Notice/Message.
        Assert.Equal("Hello all", Play.Value("Notice/Message"));

        Play.SignedIn();
        // The board starts closed. SetNotice opens it and shows its message.
        Assert.False(Play.Open("noticeBoard"));
        Play.Do("call GameManager.SetNotice Hi");
        Assert.True(Play.Open("noticeBoard"));
        Assert.Equal("Hi", Play.Text("noticeText"));
        // This write goes straight to the database rather than through SetNotice, so the board can
        // only close if the game follows changes to Notice/Message.
        Play.Write("Notice/Message", "\"\"");
        Assert.False(Play.Open("noticeBoard"));
    }

    [Fact]
    public void MaintenanceVersionAndClearingActOnlyInMaintenance()
    {
        SignInAdmin();
        Play.Write("playings/r1/host", "{\"UserName\":\"Bob\"}");
        Play.Write("waitings/r2/host", "{\"UserName\":\"Ann\"}");
        // With maintenance off, setting the version and clearing room data leave the database
        // unchanged: the version stays 1.0 and both room lists remain.
        Play.Do("set versionInput.text 2.0", "call AdminController.SetVersion", "call AdminController.ClearRemainData");
        Assert.Equal("1.0", Play.Value("Version/Value"));
        Assert.NotNull(Play.Value("playings"));
        Assert.NotNull(Play.Value("waitings"));

        Play.Do("set maintenance.isOn true", "set maintenanceMessage.text Soon", "call AdminController.SetMaintenance",
            "call AdminController.SetVersion", "call AdminController.ClearRemainData");
        // SetMaintenance writes Value as a boolean and Message as text.
        Assert.Equal((true, "Soon"), (Play.Value("Maintenance/Value"), Play.Value("Maintenance/Message")));
        Assert.Equal("2.0", Play.Value("Version/Value"));
        // ClearRemainData removes the playings and waitings roots entirely, so reading either one
        // gives null.
        Assert.Null(Play.Value("playings"));
        Assert.Null(Play.Value("waitings"));
        // The admin's own game keeps running even though maintenance is now on, unlike a player's
        // game in the next test.
        Assert.False(Application.hasQuit);
    }

    [Fact]
    public void APlayersGameQuitsOnMaintenanceOrANewVersion()
    {
        Play.SignedIn();
        // Called through PlayerLoop.Run, so the call and its continuations finish on the loop's
        // main thread before the assertions run.
        PlayerLoop.Run(() => GameManager.Instance.SetMaintenance(false, ""));
        // A message alone, with the flag false, must not quit the game.
        PlayerLoop.Run(() => GameManager.Instance.SetMaintenance(false, "Back at noon"));
        Assert.False(Application.hasQuit);
        PlayerLoop.Run(() => GameManager.Instance.SetMaintenance(true, "Soon"));
        Assert.True(Application.hasQuit);

        // Each Play.SignedIn starts afresh with hasQuit cleared, as the False check after the
        // third one requires.
        Play.SignedIn();
        Play.Do("call GameManager.SetVersion 2.0");
        Assert.True(Application.hasQuit);

        Play.SignedIn();
        // In MultiPlay the new version takes effect only on the way back to Main, and the game
        // quits there.
        Play.Do("call GameManager.GoToMultiPlay", "call GameManager.SetVersion 2.0");
        Assert.False(Application.hasQuit);
        Play.Do("call GameManager.GoToMain");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void SendPostFindUserSetUserAndSignOut()
    {
        SignInAdmin();
        Play.Do("set postUserName.text Bob", "set postMessage.text Gift", "set postSkin.text 3", "set postGold.text 100",
            "call AdminController.SendPost");
        // Exactly one mail must exist under the player's PostBox entry. Its key is not checked,
        // only its value, which is a map of the mail's fields.
        var mail = (Dictionary<string, object>)Assert.Single((Dictionary<string, object>)Play.Value("PostBox/Bob")).Value;
        // The database returns whole numbers as long, and the tuples are compared as objects, so
        // 3L and 100L are needed: a boxed int 3 would not equal a boxed long 3.
        Assert.Equal(("Gift", 3L, 100L, false), (mail["m"], mail["s"], mail["g"], mail["r"]));
        // After sending, the form resets to empty texts and zero amounts.
        Assert.Equal(("", "", "0", "0"), (Admin.postUserName.text, Admin.postMessage.text, Admin.postSkin.text, Admin.postGold.text));

        Play.Do("set setUserName.text Bob", "call AdminController.FindUser");
        // The info text is the user's JSON form. A fresh User with that name produces the expected
        // text, so the account still holds its defaults.
        Assert.Equal(JsonUtility.ToJson(new User("Bob")), Play.Text("userInfoText"));
        Play.Do("set setProperty.text Gold", "set setValue.text 5000", "call AdminController.SetUser", "call AdminController.FindUser");
        var expected = new User("Bob") { Gold = 5000 };
        // After SetUser sets Gold to 5000, the text differs from the defaults only in that field.
        Assert.Equal(JsonUtility.ToJson(expected), Play.Text("userInfoText"));
        Assert.False(Play.Open("img_buffering"));
        Play.Do("set setUserName.text Nobody", "call AdminController.FindUser");
        // An unknown name must still leave img_buffering closed.
        Assert.False(Play.Open("img_buffering"));

        Play.Do("call AdminController.SignOut");
        Assert.Equal("Authentication", Play.Scene);
        // Signing out returns to the Authentication scene and clears the signed-in user.
        Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
    }
}
