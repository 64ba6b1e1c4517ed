// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's builders, registered in
// build order; a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildSettings = new List<(string, Action)>();
        static Scene active;
        static string pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The host's part: registers the next scene of the build, with what builds it.
        public static void AddToBuild(string name, Action build) => buildSettings.Add((name, build));

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void Reset()
        {
            buildSettings.Clear();
            sceneLoaded = null;
            pending = null;
            active = default;
        }

        // The active scene's objects go, but for those kept by DontDestroyOnLoad; the new scene is
        // built and awoken, then sceneLoaded is raised.
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            int index = buildSettings.FindIndex(s => s.name == pending);
            pending = null;
            foreach (GameObject g in PlayerLoop.Live().Where(g => !g.transform.root.gameObject.persistent))
                PlayerLoop.Remove(g);
            active = new Scene { name = buildSettings[index].name, buildIndex = index };
            PlayerLoop.loading = true;
            var before = PlayerLoop.Live().ToHashSet();
            try
            {
                buildSettings[index].build();
            }
            finally
            {
                PlayerLoop.loading = false;
            }
            foreach (GameObject g in PlayerLoop.Live().Where(g => !before.Contains(g) && g.transform.parent == null))
                PlayerLoop.AwakeAll(g);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToList())
                listener();
        }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.ToList();
            return copy;
        }
    }
}
