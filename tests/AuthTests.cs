/*
 * Drives the Authentication scene through its labels and language, the start-up checks for
 * maintenance, a newer version and the network, remember-me, account creation with its checks,
 * sign-in to Main or Admin, password reset, and the retry, store and quit buttons. Two helpers
 * read an input field by object name and fill in and submit the create-account form in one call.
 */
using System.Collections.Generic;
using Firebase.Auth;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AuthTests
{
    /// <summary>
    /// Reads the text of the InputField on the object with that name.
    /// </summary>
    static string Input(string name) => Play.Object(name).GetComponent<InputField>().text;

    /// <summary>
    /// Opens the create canvas, fills in all four fields and submits. It returns the error text,
    /// which is empty when the account was made.
    /// </summary>
    static string Create(string email, string password, string again, string nickname)
    {
        Play.Do("call create_Canvas.SetActive true", "set create_Email_Input.text " + email,
            "set create_Password_Input.text " + password, "set create_Password_Input_re.text " + again,
            "set nickname_Input.text " + nickname, "call AuthGui.OnCreateAccount");
        return Play.Text("create_ErrorMsg");
    }

    [Fact]
    public void StartShowsLabelsInTheLanguageAndEachCheck()
    {
        Host.Start();
        // The labels are in English by default.
        Assert.Equal(("Sign in", "Remember Me"), (Play.Text("signinText"), Play.Text("rememberMe_Text")));
        Assert.False(Play.Open("checkMaintenanceCanvas") || Play.Open("youNeedUpdateCanvas") || Play.Open("img_buffering"));
        // OnRetry applies the labels again in the language just set.
        Play.Do("call GameManager.SetLanguage Korean", "call AuthGui.OnRetry");
        Assert.Equal("로그인", Play.Text("signinText"));

        Play.Write("Maintenance", "{\"Value\":true,\"Message\":\"Back at noon\"}");
        Play.Do("call AuthGui.OnRetry");
        // Maintenance opens its canvas with the stored message and does not also open the update
        // canvas.
        Assert.True(Play.Open("checkMaintenanceCanvas"));
        Assert.Equal("Back at noon", Play.Text("maintenanceText"));
        Assert.False(Play.Open("youNeedUpdateCanvas"));

        Play.Write("Maintenance/Value", "false");
        Play.Write("Version/Value", "\"1.1\"");
        Play.Do("call AuthGui.OnRetry");
        // Once maintenance is off, a stored version of 1.1, above the starting 1.0, opens the
        // update canvas.
        Assert.True(Play.Open("youNeedUpdateCanvas"));
        Assert.False(Play.Open("checkMaintenanceCanvas"));

        Application.internetReachability = NetworkReachability.NotReachable;
        Play.Do("call AuthGui.OnRetry");
        // The version is still 1.1 here, yet only the network canvas opens, so a missing
        // connection takes precedence over a needed update.
        Assert.True(Play.Open("checkNetworkCanvas"));
        Assert.False(Play.Open("youNeedUpdateCanvas"));
    }

    [Fact]
    public void RememberMeFillsTheFieldsNextTimeOnlyWhenOn()
    {
        Play.SignedIn();
        Play.Do("call MainGui.SignOut");
        // Remember-me is off by default, so signing out leaves both fields empty.
        Assert.Equal("", Input("email_Input") + Input("password_Input"));

        Play.Do("set rememberMe_toggle.isOn true", "call AuthGui.OnRememberMe",
            "set email_Input.text bob@mail.com", "set password_Input.text secret1", "call AuthGui.OnLogin", "call MainGui.SignOut");
        Assert.Equal(("bob@mail.com", "secret1"), (Input("email_Input"), Input("password_Input")));
        Play.Do("call AuthGui.OnRetry");
        // The remembered fields survive OnRetry and the toggle stays on. The next OnLogin uses
        // them to reach Main.
        Assert.Equal(("bob@mail.com", "secret1"), (Input("email_Input"), Input("password_Input")));
        Assert.True(Play.Object("rememberMe_toggle").GetComponent<Toggle>().isOn);
        Play.Do("call AuthGui.OnLogin");
        Assert.Equal("Main", Play.Scene);
        Play.Do("call MainGui.SignOut", "set rememberMe_toggle.isOn false", "call AuthGui.OnRememberMe", "call AuthGui.OnLogin", "call MainGui.SignOut");
        // Once remember-me is turned off, the password is no longer filled in after signing out.
        Assert.Equal("", Input("password_Input"));
    }

    [Fact]
    public void CreateAccountGivesEachCheckItsMessage()
    {
        Host.Start();
        Play.SignUp("Bob", "bob@mail.com");
        // Each call fails one check while passing all the checks before it. For example, abc12 has
        // five characters, one short of six.
        Assert.Equal("Invalid email format", Create("ann.mail.com", "secret1", "secret1", "Ann"));
        Assert.StartsWith("Password must be at least 6", Create("ann@mail.com", "abc12", "abc12", "Ann"));
        Assert.Equal("Your password does not match.", Create("ann@mail.com", "secret1", "secret2", "Ann"));
        Assert.Equal("Enter the nickname.", Create("ann@mail.com", "secret1", "secret1", ""));
        Assert.Equal("Do not use GM.", Create("ann@mail.com", "secret1", "secret1", "Big Man"));
        Assert.Equal("There is unproper word in your nickname", Create("ann@mail.com", "secret1", "secret1", "Jerk Ann"));
        // This nickname has 18 characters, past the limit of 16.
        Assert.StartsWith("A nickname must be between 1 and 16", Create("ann@mail.com", "secret1", "secret1", "Annabelle Smithson"));
        // Names are compared in lower case without spaces, as CompareName below shows, so this
        // matches the existing account's name.
        Assert.Equal("Exisiting nickname.", Create("ann@mail.com", "secret1", "secret1", "b OB"));
        // The existing account's address is refused, and the form stays open after such errors.
        Assert.Contains("already in use", Create("bob@mail.com", "secret1", "secret1", "Ann"));
        Assert.True(Play.Open("create_Canvas"));
        Play.Deny("users");
        // With users denied, a failed creation must still leave img_buffering closed.
        Create("ann@mail.com", "secret1", "secret1", "Ann");
        Assert.False(Play.Open("img_buffering"));
    }

    [Fact]
    public void CreateAccountTrimsTheNicknameAndWritesANewUser()
    {
        Host.Start();
        // OnCompleteEnterNickname trims spaces from both ends of the field.
        Play.Do("set nickname_Input.text   Ann Lee  ", "call AuthGui.OnCompleteEnterNickname");
        Assert.Equal("Ann Lee", Input("nickname_Input"));
        Assert.Equal("", Create("ann@mail.com", "secret1", "secret1", "Ann Lee"));

        Assert.False(Play.Open("create_Canvas") || Play.Open("img_buffering"));
        // After the account is created, the form closes and the sign-in fields hold the new email
        // and password.
        Assert.Equal(("ann@mail.com", "secret1"), (Input("email_Input"), Input("password_Input")));
        FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
        Assert.Equal("Ann Lee", user.DisplayName);
        var stored = (Dictionary<string, object>)Play.Value("users/" + user.UserId);
        // The stored record keeps the trimmed name and its compared form, with Gold and LP at
        // zero, read back as long.
        Assert.Equal(("Ann Lee", "annlee", 0L, 0L), (stored["UserName"], stored["CompareName"], stored["Gold"], stored["LP"]));
        // A new account owns only skin 0, stored as a list.
        Assert.Equal(new List<object> { 0L }, stored["SkinList"]);
    }

    [Fact]
    public void SignInStaysOnAWrongPasswordAndOpensMainOrAdmin()
    {
        Host.Start();
        Play.SignUp("Bob", "bob@mail.com");
        Play.Do("set password_Input.text secret2", "call AuthGui.OnLogin");
        // A wrong password leaves the scene unchanged and img_buffering closed.
        Assert.Equal("Authentication", Play.Scene);
        Assert.False(Play.Open("img_buffering"));
        Play.Do("set password_Input.text secret1", "call AuthGui.OnLogin");
        Assert.Equal(("Main", "Bob"), (Play.Scene, Play.Me.UserName));

        Play.SignedIn("Boss", "admin@game-admin.example");
        // An account with the admin address goes to Admin instead of Main.
        Assert.Equal(("Admin", "Boss"), (Play.Scene, Play.Me.UserName));
    }

    [Fact]
    public void ResetPasswordClosesItsCanvas()
    {
        Host.Start();
        Play.SignUp("Bob", "bob@mail.com");
        Play.Do("call forgetPasswordCanvas.SetActive true", "set fpEmailInput.text bob@mail.com", "call AuthGui.OnSendEmailForPassword");
        // Sending the reset email closes both the canvas and img_buffering.
        Assert.False(Play.Open("forgetPasswordCanvas") || Play.Open("img_buffering"));
    }

    [Fact]
    public void QuitRetryAndStore()
    {
        Host.Start();
        Play.Do("call create_Canvas.SetActive true", "call AuthGui.OnRetry");
        // OnRetry closes the create canvas and returns to the sign-in canvas.
        Assert.False(Play.Open("create_Canvas"));
        Assert.True(Play.Open("signin_Canvas"));

        // Play.Printed captures the output printed while GoToStore runs, and it must include the
        // store page address. The game must not quit.
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game", Play.Printed(() => Play.Do("call AuthGui.GoToStore")));
        Assert.False(Application.hasQuit);
        Play.Do("call AuthGui.OnQuit");
        Assert.True(Application.hasQuit);
    }
}
