// Stand-in for the Firebase app object and the editor's database-address setting.
namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }

    // The error carried by a faulted task of the sign-in service or the database.
    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message)
        {
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        internal static string DatabaseUrl { get; private set; }

        // Only remembered; the in-memory database has no address.
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url)
        {
            DatabaseUrl = url;
        }
    }
}
