// Stand-in for the rest of UnityEngine the scripts use: the application, screen, touch input,
// camera, 2D physics, resources, sprites, animation and audio.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Korean = 23
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum NetworkDisconnection
    {
        LostConnection,
        Disconnected
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        // Settings of the host.
        public static NetworkReachability internetReachability { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static string version { get; set; }

        // True once Quit has been called: the host ends the run.
        public static bool hasQuit { get; internal set; }

        public static void Quit()
        {
            if (hasQuit)
                return;
            hasQuit = true;
            foreach (MonoBehaviour behaviour in PlayerLoop.Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                behaviour.Call("OnApplicationQuit");
        }

        /// <summary>
        /// Only logs the link here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size and density here; Unity reports the device's own.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 320;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // The host's part: a tap is one Began touch for the next frame.
        public static void Tap(Vector2 position) => touches.Add(new Touch { position = position, phase = TouchPhase.Began });
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(Vector2.zero, Vector2.one);
        public float orthographicSize { get; set; } = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the camera's viewport on the screen spans 2 * orthographicSize world units
        // in height around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float viewWidth = rect.width * Screen.width, viewHeight = rect.height * Screen.height;
            float x = (position.x - rect.x * Screen.width) / viewWidth * 2 - 1;
            float y = (position.y - rect.y * Screen.height) / viewHeight * 2 - 1;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + x * orthographicSize * viewWidth / viewHeight, camera.y + y * orthographicSize, camera.z + position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    /// <summary>
    /// Raycast here ignores direction and distance and tests only enabled BoxCollider2D boxes
    /// centred on the transform position, with no scale, rotation or offset; Unity casts along the
    /// direction against every kind of 2D collider.
    /// </summary>
    public static class Physics2D
    {
        // A ray of zero direction hits the collider whose box holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = PlayerLoop.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>())
                .FirstOrDefault(box => box.enabled
                    && Math.Abs(origin.x - box.transform.position.x) <= box.size.x / 2
                    && Math.Abs(origin.y - box.transform.position.y) <= box.size.y / 2)
        };
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A sprite named after the file where Resources/path.png exists beside the game, else null.
        public static T Load<T>(string path) where T : Object
        {
            // Any type but Sprite, such as AudioClip, always gives null here.
            if (!loaded.TryGetValue(path, out Object asset) && typeof(T) == typeof(Sprite)
                && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                loaded[path] = asset = new Sprite { name = Path.GetFileName(path) };
            return asset as T;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never returns to false here, even with no clip; in Unity it clears when
        /// playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Networking
{
    // Only here so that the namespace the scripts name exists.
    internal class UnityWebRequest
    {
    }
}
