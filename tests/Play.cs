// Drives the game through the start's own commands, and reads what the game shows and stores.
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // Runs the commands in order and returns what they print.
    public static string Do(params string[] commands) => string.Concat(commands.Select(Host.Execute));

    // What the game prints while the action runs.
    public static string Printed(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Object(string name) => Host.Find(name);

    public static string Text(string name) => Host.Find(name).GetComponent<Text>().text;

    public static bool Open(string name) => Host.Find(name).activeInHierarchy;

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public static DatabaseReference Db(string path) => FirebaseDatabase.DefaultInstance.RootReference.Child(path);

    // The database denies every read and write at the path and below, as a security rule can.
    public static void Deny(string path) => FirebaseDatabase.DefaultInstance.Denied.Add(path);

    public static object Value(string path) => Db(path).GetValueAsync().Result.Value;

    // Writes on the main thread, as the game's own writes are made.
    public static void Write(string path, string json) =>
        PlayerLoop.Run(() => Db(path).SetRawJsonValueAsync(json));

    // A new run of the app with an account made and signed in from the sign-in screen: the
    // main menu is open.
    public static void SignedIn(string nickname = "Bob", string email = "bob@mail.com")
    {
        Host.Start();
        SignUp(nickname, email);
        Do("set email_Input.text " + email, "set password_Input.text secret1", "call AuthGui.OnLogin");
    }

    public static void SignUp(string nickname, string email) => Do(
        "call create_Canvas.SetActive true",
        "set create_Email_Input.text " + email,
        "set create_Password_Input.text secret1",
        "set create_Password_Input_re.text secret1",
        "set nickname_Input.text " + nickname,
        "call AuthGui.OnCreateAccount");

    public static User Me => GameManager.Instance.Me;
}
