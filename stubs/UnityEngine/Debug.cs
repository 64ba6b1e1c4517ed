// Stand-in for UnityEngine's Debug: each message is printed as one line.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
