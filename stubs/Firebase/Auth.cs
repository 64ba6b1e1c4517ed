// Stand-in for Firebase Authentication: email accounts kept in memory, one signed-in user a process.
// Every task returned is already complete (faulted with a FirebaseException on failure).
namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; private set; } = new FirebaseAuth();

        // Used by the host to begin a new run of the app: no accounts, signed out, no handlers.
        public static void Reset()
        {
            DefaultInstance = new FirebaseAuth();
        }

        const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        readonly Dictionary<string, (string Password, FirebaseUser User)> accounts =
            new Dictionary<string, (string, FirebaseUser)>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Seeded with 1 and renewed by Reset, so each run hands out the same sequence of user IDs,
        /// unlike the real service's random ones.
        /// </summary>
        readonly Random random = new Random(1);

        public event EventHandler StateChanged;

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>
        /// Any email text and any password are accepted here, even empty ones, where the real
        /// service rejects a badly formed address or a password under six characters.
        /// </summary>
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            if (accounts.ContainsKey(email))
                return Task.FromException<FirebaseUser>(
                    new FirebaseException("The email address is already in use by another account."));
            var user = new FirebaseUser(NewUserId(), email);
            accounts[email] = (password, user);
            SetCurrentUser(user);
            return Task.FromResult(user);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (!accounts.TryGetValue(email, out var account))
                return Task.FromException<FirebaseUser>(NoUser());
            if (account.Password != password)
                return Task.FromException<FirebaseUser>(new FirebaseException("The password is invalid."));
            SetCurrentUser(account.User);
            return Task.FromResult(account.User);
        }

        // Sends nothing.
        public Task SendPasswordResetEmailAsync(string email)
        {
            return accounts.ContainsKey(email) ? Task.CompletedTask : Task.FromException(NoUser());
        }

        public void SignOut()
        {
            SetCurrentUser(null);
        }

        static FirebaseException NoUser()
        {
            return new FirebaseException("There is no user record corresponding to this identifier.");
        }

        string NewUserId()
        {
            while (true)
            {
                var chars = new char[28];
                for (int i = 0; i < chars.Length; i++)
                    chars[i] = IdChars[random.Next(IdChars.Length)];
                string id = new string(chars);
                if (!accounts.Values.Any(a => a.User.UserId == id))
                    return id;
            }
        }

        void SetCurrentUser(FirebaseUser user)
        {
            CurrentUser = user;
            var handlers = StateChanged?.GetInvocationList() ?? Array.Empty<Delegate>();
            foreach (EventHandler handler in handlers)
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e);
                }
            }
        }
    }

    public class FirebaseUser
    {
        internal FirebaseUser(string userId, string email)
        {
            UserId = userId;
            Email = email;
        }

        public string UserId { get; }
        public string Email { get; }
        public string DisplayName { get; private set; }

        public Task UpdateUserProfileAsync(UserProfile profile)
        {
            if (profile.DisplayName != null)
                DisplayName = profile.DisplayName;
            return Task.CompletedTask;
        }
    }

    public class UserProfile
    {
        public string DisplayName { get; set; }
    }

    // Only declared as a field type by callers.
    public class Credential
    {
    }
}
