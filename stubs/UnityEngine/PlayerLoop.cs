// Stand-in for the engine's player loop: runs the scripts frame by frame on one main thread.
// The host calls Reset to begin a run, Run to do something on the main thread, and Frame to
// advance one fixed step of game time.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly MainThreadScheduler scheduler = new MainThreadScheduler();
        internal static TaskScheduler MainThread => scheduler;
        internal static bool loading;

        public static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        // Begins a new run: every object, coroutine, setting and listener of the last one goes.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
                Remove(g);
            destroyQueue.Clear();
            coroutines.Clear();
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Reset();
            Input.touches.Clear();
            Time.frameCount = 0;
            Application.hasQuit = false;
        }

        // Runs the action on the main thread, then every continuation it leads to.
        public static void Run(Action action)
        {
            new Task(() => Guard(action)).Start(scheduler);
            scheduler.Drain();
        }

        public static void Frame()
        {
            Run(() =>
            {
                Time.frameCount++;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (!behaviour.started && behaviour.awoken && Alive(behaviour))
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.started && Alive(behaviour))
                        behaviour.Call("Update");
                }
                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    if (coroutine.owner.destroyed)
                        coroutines.Remove(coroutine);
                    else if (Time.frameCount > coroutine.frame && Time.time >= coroutine.resumeTime - 0.001f
                        && coroutine.owner.gameObject.activeInHierarchy)
                        Step(coroutine);
                }
            });
            Run(EndOfFrame);
            Input.touches.Clear();
        }

        static void EndOfFrame()
        {
            SceneManagement.SceneManager.LoadPending();
            foreach (Object target in destroyQueue.ToList())
            {
                GameObject gameObject = (target as Component)?.gameObject ?? target as GameObject;
                if (target is Component component && !(target is Transform))
                {
                    component.destroyed = true;
                    gameObject.components.Remove(component);
                    continue;
                }
                gameObject.transform.SetParent(null);
                foreach (GameObject g in gameObject.Hierarchy())
                    Remove(g);
            }
            destroyQueue.Clear();
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
                component.destroyed = true;
            objects.Remove(gameObject);
        }

        static bool Alive(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Awake for every script in the object's hierarchy that is active and not yet awake.
        internal static void AwakeAll(GameObject root)
        {
            foreach (GameObject g in root.Hierarchy().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
                    behaviour.Awake();
        }

        // Runs the coroutine to its next yield; WaitForSeconds resumes it once that much game time
        // has passed, anything else on the next frame.
        internal static void Step(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            coroutines.Remove(coroutine);
            if (!more)
                return;
            coroutine.frame = Time.frameCount;
            coroutine.resumeTime = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(coroutine);
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();

            protected override void QueueTask(Task task) => queue.Enqueue(task);
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;
            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();

            public void Drain()
            {
                while (queue.Count > 0)
                {
                    Task task = queue.Dequeue();
                    TryExecuteTask(task);
                    if (task.IsFaulted)
                        Debug.Log(task.Exception.InnerException);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForFixedUpdate
    {
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }
}
