// Stand-in for Firebase's task extensions: the continuation runs on the engine's main thread.
namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) =>
            task.ContinueWith(continuation, UnityEngine.PlayerLoop.MainThread);

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) =>
            task.ContinueWith(continuation, UnityEngine.PlayerLoop.MainThread);
    }
}
