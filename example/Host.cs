// The host's part of the game: what the engine and its scenes would do in Unity. It seeds the
// database, builds each scene with its scripts' inspector fields wired, runs the frames and
// carries out typed commands.
using System.Globalization;
using System.Reflection;
using System.Text;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must come before any Execute; fieldObjects then lasts across commands until the next
/// Start.
/// </summary>
public static class Host
{
    // The objects made for GameObject fields, which `show` lists while they are active.
    static readonly List<GameObject> fieldObjects = new List<GameObject>();

    // Begins a new run of the app, at the sign-in screen, on a device in that language.
    public static void Start(SystemLanguage systemLanguage = SystemLanguage.English)
    {
        // Resetting first lets a second Start in one process begin with an empty tree, no accounts
        // and no field objects from the last run.
        PlayerLoop.Reset();
        FirebaseDatabase.Reset();
        FirebaseAuth.Reset();
        fieldObjects.Clear();
        Application.version = "1.0";
        Application.systemLanguage = systemLanguage;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // database.json must sit beside the app's binaries; it is written over the whole tree
        // before any scene loads.
        PlayerLoop.Run(() => FirebaseDatabase.DefaultInstance.RootReference
            .SetRawJsonValueAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "database.json"))));

        // Only the GUI script gets the tagged GameController root with a CanvasScaler; the three
        // managers get plain roots named after their types.
        AddScene("Authentication", () =>
        {
            Script<GameManager>();
            Script<AdManager>();
            Script<SoundManager>();
            Script<AuthGui>(true);
        });
        AddScene("Main", () =>
        {
            var mainGui = Script<MainGui>(true);
            mainGui.gameObject.AddComponent<Animation>();
            // Builds Rank1 to Rank100 under uRankUserListRect, each with the same five named
            // children, of which only TierLP and UserName hold a Text.
            for (int i = 0; i < 100; i++)
            {
                Transform row = Child("Rank" + (i + 1), mainGui.uRankUserListRect);
                Child("Number", row);
                Child("TierIcon", row);
                Child("TierLP", row, typeof(Text));
                Child("Line", row);
                Child("UserName", row, typeof(Text));
            }
            mainGui.uMailPrefab.gameObject.AddComponent<Button>();
            Child("Icon", mainGui.uMailPrefab, typeof(Image));
            Child("Sender", mainGui.uMailPrefab, typeof(Text));
            Child("Message", mainGui.uMailPrefab, typeof(Text));
        });
        AddScene("Shop", () =>
        {
            var shopGui = Script<ShopGui>(true);
            shopGui.teemoVelocity = 5;
            shopGui.uOwnedSkinPrefab.gameObject.AddComponent<Button>();
            Child("Preview", shopGui.uOwnedSkinPrefab, typeof(Image));
            Child("SkinName", shopGui.uOwnedSkinPrefab, typeof(Text));
            // Shop's collider spans x 0.5 to 2.5 and y 2.25 to 3.75; Ivern's spans x -2.25 to
            // -0.75 and y 0.25 to 1.75.
            WorldObject("Shop", new Vector3(1.5f, 3), new Vector2(2, 1.5f));
            WorldObject("Ivern", new Vector3(-1.5f, 1), new Vector2(1.5f, 1.5f));
            // One card per skin, named Skin0, Skin1 and so on, with its index as skinNumber, moved
            // under the shop canvas after its field children are made.
            for (int i = 0; i < GameConsts.Skins.Length; i++)
            {
                var card = Script<ShopSkinInfo>();
                card.name = "Skin" + i;
                card.skinNumber = i;
                card.transform.SetParent(shopGui.uShopCanvas.transform);
            }
        });
        AddScene("SinglePlay", () => GameController());
        AddScene("MultiPlay", () => GameController());
        AddScene("Admin", () => Script<AdminController>(true));
        // The two frames let the Authentication scene's objects start before Start returns.
        SceneManager.LoadScene("Authentication");
        PlayerLoop.Frame();
        PlayerLoop.Frame();
    }

    // Each scene has its MainCamera.
    static void AddScene(string name, Action build) => SceneManager.AddToBuild(name, () =>
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
        build();
    });

    static GameObject GameController() => new GameObject("GameController", typeof(CanvasScaler)) { tag = "GameController" };

    static void WorldObject(string name, Vector3 position, Vector2 size)
    {
        var gameObject = new GameObject(name, typeof(BoxCollider2D));
        gameObject.transform.position = position;
        gameObject.GetComponent<BoxCollider2D>().size = size;
    }

    static Transform Child(string name, Transform parent, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent);
        return child.transform;
    }

    // A root object holding the script, with a child for each inspector field that holds the
    // field's component; a GUI script's root is the scene's GameController.
    static T Script<T>(bool gui = false) where T : MonoBehaviour
    {
        var root = gui ? GameController() : new GameObject(typeof(T).Name);
        root.name = typeof(T).Name;
        var script = root.AddComponent<T>();
        // With NonPublic, GetFields gives T's own private fields and inherited public ones, but no
        // private field of a base class.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                continue;
            Type type = field.FieldType;
            // An array field gets four elements named after the field plus an index, so a field
            // named icons gets icons0 to icons3.
            if (type.IsArray)
            {
                var items = Array.CreateInstance(type.GetElementType(), 4);
                for (int i = 0; i < items.Length; i++)
                    items.SetValue(Field(type.GetElementType(), field.Name + i, root.transform), i);
                field.SetValue(script, items);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                field.SetValue(script, Field(type, field.Name, root.transform));
        }
        return script;
    }

    static UnityEngine.Object Field(Type type, string name, Transform parent)
    {
        // Sprites and audio clips are assets: each is made bare, named after its field, so show
        // prints that name as the sprite.
        if (type == typeof(Sprite) || type == typeof(AudioClip))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        // A RectTransform must go to the constructor to replace the child's Transform; other
        // components are added afterward.
        var gameObject = Child(name, parent, type == typeof(RectTransform) ? new[] { type } : Type.EmptyTypes).gameObject;
        if (type == typeof(GameObject))
        {
            // Every GameObject field starts inactive except the one named signin_Canvas, so of
            // these objects only the sign-in canvas starts open.
            gameObject.SetActive(name == "signin_Canvas");
            fieldObjects.Add(gameObject);
            return gameObject;
        }
        // Transform-typed fields get the child's transform; others get a new component of their
        // type, e.g. a Text field named uTitle becomes a child uTitle with a Text.
        return typeof(Transform).IsAssignableFrom(type) ? gameObject.transform : gameObject.AddComponent(type);
    }

    // The active object of that name, else an inactive one (a closed canvas to open).
    public static GameObject Find(string name) =>
        PlayerLoop.Live().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

    // Carries out one typed command, then runs a frame; returns what the command prints.
    public static string Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words are ignored; a blank line
        // returns an empty string without running any frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = string.Empty;
        if (words.Length == 0)
            return output;
        PlayerLoop.Run(() =>
        {
            try
            {
                output = Command(words, line.TrimStart().Substring(words[0].Length));
            }
            catch (ArgumentException e)
            {
                output = e.Message + "\n";
            }
        });
        // wait runs its frames here, after the command: if Time.deltaTime were 0.02, wait 1 rounds
        // to 50 and this loop runs 48 frames, making 50 with the two below.
        if (words[0] == "wait")
            for (int i = 2; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i++)
                PlayerLoop.Frame();
        // A second frame lets a scene that the command loaded start.
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        return output;
    }

    static string Command(string[] words, string rest)
    {
        switch (words[0])
        {
            case "set":
            {
                // value is the rest after the target and one space, so set Title.text Hello  world
                // stores Hello  world with both spaces; with no value it is empty.
                string target = words[1], value = rest.TrimStart().Substring(target.Length);
                value = value.Length > 0 ? value.Substring(1) : value;
                (GameObject gameObject, string memberName) = Target(target);
                // The first component with a public property or field of that name is set, a
                // property taking precedence over a field.
                foreach (Component component in gameObject.GetComponents<Component>())
                {
                    var property = component.GetType().GetProperty(memberName);
                    var field = component.GetType().GetField(memberName);
                    if (property != null)
                        property.SetValue(component, Convert(value, property.PropertyType));
                    else if (field != null)
                        field.SetValue(component, Convert(value, field.FieldType));
                    else
                        continue;
                    return string.Empty;
                }
                return "no member " + target + "\n";
            }
            case "call":
            {
                (GameObject gameObject, string methodName) = Target(words[1]);
                string[] args = words.Skip(2).ToArray();
                // The GameObject is searched before its components; the first method, public or
                // not, with that name and as many parameters as arguments is invoked, its result
                // dropped.
                foreach (object receiver in gameObject.GetComponents<Component>().Prepend<object>(gameObject))
                {
                    MethodInfo method = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                    if (method == null)
                        continue;
                    object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    method.Invoke(receiver, values);
                    return string.Empty;
                }
                return "no method " + words[1] + "\n";
            }
            case "click":
            {
                // The optional index is zero-based over active objects of that name that have a
                // Button, in PlayerLoop.Live's order, so click Mail 2 presses the third.
                int n = words.Length > 2 ? int.Parse(words[2]) : 0;
                Button button = PlayerLoop.Live().Where(g => g.name == words[1] && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Button>()).Where(b => b != null).ElementAtOrDefault(n);
                if (button == null)
                    return "no button " + words[1] + "\n";
                if (!button.interactable)
                    return words[1] + " is not interactable\n";
                button.onClick.Invoke();
                return string.Empty;
            }
            case "tap":
                Input.Tap(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                return string.Empty;
            case "wait":
                return string.Empty;
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return string.Empty;
            default:
                return "unknown command " + words[0] + "\n";
        }
    }

    static (GameObject, string) Target(string target)
    {
        // Only the first dot splits, so Canvas.Title.text names object Canvas and member
        // Title.text; the object may be inactive, as Find allows.
        string[] parts = target.Split('.', 2);
        return (Find(parts[0]) ?? throw new ArgumentException("no object " + parts[0]), parts[1]);
    }

    /// <summary>
    /// Enums parse by name; anything else goes through ChangeType with the invariant culture, so
    /// 1.5 gives a float member 1.5 whatever the machine's locale.
    /// </summary>
    static object Convert(string value, Type type) =>
        type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    // The scene's name, each open GameObject field, each active non-empty Text, and each active
    // Image and SpriteRenderer with its sprite.
    static string Show()
    {
        var text = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject gameObject in PlayerLoop.Live().Where(g => g.activeInHierarchy))
        {
            if (fieldObjects.Contains(gameObject))
                text.Append("open: " + gameObject.name + "\n");
            string label = gameObject.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(label))
                text.Append(gameObject.name + ": " + label + "\n");
            // An Image without a sprite falls back to a SpriteRenderer's sprite; any object with
            // either component is listed, as sprite: none when neither has one.
            Sprite sprite = gameObject.GetComponent<Image>()?.sprite ?? gameObject.GetComponent<SpriteRenderer>()?.sprite;
            if (gameObject.GetComponent<Image>() != null || gameObject.GetComponent<SpriteRenderer>() != null)
                text.Append(gameObject.name + " (sprite: " + (sprite == null ? "none" : sprite.name) + ")\n");
        }
        return text.ToString();
    }
}
