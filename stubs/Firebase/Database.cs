// Stand-in for the Firebase Realtime Database: one in-memory tree a process.
// Nodes are Dictionary<string, object> (keys in ordinal order), List<object>, string, long, double or bool;
// a write builds new nodes along its path, so a node once stored is never changed and snapshots share it.
using System.Collections;
using System.Text.Json;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; private set; } = new FirebaseDatabase();

        // Used by the host to begin a new run of the app: a new empty tree, no listeners.
        public static void Reset()
        {
            DefaultInstance = new FirebaseDatabase();
        }

        object root;
        long pushCount;
        readonly Dictionary<string, Listeners> listeners = new Dictionary<string, Listeners>();

        public DatabaseReference RootReference => new DatabaseReference(this, Array.Empty<string>());

        /// <summary>
        /// No list for child-moved handlers, which the real database raises when a child's place in
        /// a query's order changes.
        /// </summary>
        class Listeners
        {
            public string[] Path;
            public List<EventHandler<ChildChangedEventArgs>> Added = new List<EventHandler<ChildChangedEventArgs>>();
            public List<EventHandler<ChildChangedEventArgs>> Changed = new List<EventHandler<ChildChangedEventArgs>>();
            public List<EventHandler<ChildChangedEventArgs>> Removed = new List<EventHandler<ChildChangedEventArgs>>();
        }

        internal enum EventKind { Added, Changed, Removed }

        // Keys sort in creation order (ordinal).
        internal string NewPushKey()
        {
            // Keys are a dash and a twelve-digit counter, e.g. -000000000001; real push keys are
            // 20 characters made from the time and random characters.
            pushCount++;
            return "-" + pushCount.ToString("D12");
        }

        // Paths whose reads and writes, there and below, fault as a security rule's denial does; set
        // by tests, none by default.
        public readonly HashSet<string> Denied = new HashSet<string>();

        internal Exception Denial(string[] path)
        {
            string joined = string.Join("/", path);
            return Denied.Any(d => joined == d || joined.StartsWith(d + "/")) ? new FirebaseException("Permission denied") : null;
        }

        internal object Get(string[] path)
        {
            return GetAt(root, path);
        }

        internal void Write(string[] path, object value)
        {
            object oldRoot = root;
            root = SetAt(root, path, 0, value);
            Notify(oldRoot, root);
        }

        // ---- events ----

        List<EventHandler<ChildChangedEventArgs>> HandlerList(string[] path, EventKind kind)
        {
            string key = string.Join("/", path);
            if (!listeners.TryGetValue(key, out var l))
                listeners[key] = l = new Listeners { Path = path };
            return kind == EventKind.Added ? l.Added : kind == EventKind.Changed ? l.Changed : l.Removed;
        }

        internal void AddHandler(string[] path, EventKind kind, EventHandler<ChildChangedEventArgs> handler)
        {
            var list = HandlerList(path, kind);
            list.Add(handler);
            if (kind != EventKind.Added)
                return;
            // Report the children already there to this handler alone, while it stays added.
            foreach (var child in Children(GetAt(root, path)))
            {
                if (!list.Contains(handler))
                    break;
                Invoke(handler, path, child);
            }
        }

        internal void RemoveHandler(string[] path, EventKind kind, EventHandler<ChildChangedEventArgs> handler)
        {
            HandlerList(path, kind).Remove(handler);
        }

        void Notify(object oldRoot, object newRoot)
        {
            foreach (var l in listeners.Values.ToList())
            {
                object before = GetAt(oldRoot, l.Path);
                object after = GetAt(newRoot, l.Path);
                if (ReferenceEquals(before, after))
                    continue;
                var oldChildren = Children(before).ToDictionary(c => c.Key, c => c.Value);
                var newChildren = Children(after).ToDictionary(c => c.Key, c => c.Value);
                foreach (var c in oldChildren)
                    if (!newChildren.ContainsKey(c.Key))
                        Raise(l.Removed, l.Path, c);
                foreach (var c in newChildren)
                    if (!oldChildren.ContainsKey(c.Key))
                        Raise(l.Added, l.Path, c);
                foreach (var c in newChildren)
                    if (oldChildren.TryGetValue(c.Key, out var old) && !ReferenceEquals(old, c.Value)
                        && DataSnapshot.ToJson(old) != DataSnapshot.ToJson(c.Value))
                        Raise(l.Changed, l.Path, c);
            }
        }

        void Raise(List<EventHandler<ChildChangedEventArgs>> handlers, string[] path, KeyValuePair<string, object> child)
        {
            foreach (var handler in handlers.ToArray())
                Invoke(handler, path, child);
        }

        void Invoke(EventHandler<ChildChangedEventArgs> handler, string[] path, KeyValuePair<string, object> child)
        {
            try
            {
                handler(new DatabaseReference(this, path), new ChildChangedEventArgs(new DataSnapshot(child.Key, child.Value)));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e);
            }
        }

        // ---- tree ----

        internal static object GetAt(object node, string[] path)
        {
            foreach (string key in path)
                node = GetChild(node, key);
            return node;
        }

        static object GetChild(object node, string key)
        {
            if (node is Dictionary<string, object> dict)
                return dict.TryGetValue(key, out var child) ? child : null;
            if (node is List<object> list && int.TryParse(key, out int i) && i >= 0 && i < list.Count)
                return list[i];
            return null;
        }

        // The children present, in order: an object's keys, or an array's indexes.
        internal static List<KeyValuePair<string, object>> Children(object node)
        {
            var children = new List<KeyValuePair<string, object>>();
            if (node is Dictionary<string, object> dict)
                children.AddRange(dict);
            else if (node is List<object> list)
                for (int i = 0; i < list.Count; i++)
                    if (list[i] != null)
                        children.Add(new KeyValuePair<string, object>(i.ToString(), list[i]));
            return children;
        }

        // A new object node with the keys in ordinal order; null when empty.
        static Dictionary<string, object> MakeObject(IEnumerable<KeyValuePair<string, object>> entries)
        {
            var dict = new Dictionary<string, object>();
            // Ordinal order puts key 10 before 2; the real database orders keys that parse as
            // integers first, numerically, then the rest as strings.
            foreach (var e in entries.OrderBy(e => e.Key, StringComparer.Ordinal))
                dict[e.Key] = e.Value;
            return dict.Count == 0 ? null : dict;
        }

        // Returns the node with value stored at path[i..]; parents are made as needed and dropped when emptied.
        static object SetAt(object node, string[] path, int i, object value)
        {
            if (i == path.Length)
                return value;
            object oldChild = GetChild(node, path[i]);
            object child = SetAt(oldChild, path, i + 1, value);
            if (ReferenceEquals(child, oldChild))
                return node;
            var entries = Children(node).Where(c => c.Key != path[i]).ToList();
            if (child != null)
                entries.Add(new KeyValuePair<string, object>(path[i], child));
            return MakeObject(entries);
        }

        // A fresh tree node from a caller's value (ints become long, floats double); null when empty.
        internal static object Normalize(object value)
        {
            switch (value)
            {
                case null:
                case string:
                case bool:
                    return value;
                case int or long or short or byte or sbyte or ushort or uint:
                    return Convert.ToInt64(value);
                case float or double or decimal:
                    return Convert.ToDouble(value);
                case IDictionary dict:
                    var entries = new List<KeyValuePair<string, object>>();
                    foreach (DictionaryEntry e in dict)
                    {
                        object child = Normalize(e.Value);
                        if (child != null)
                            entries.Add(new KeyValuePair<string, object>(e.Key.ToString(), child));
                    }
                    return MakeObject(entries);
                case IList list:
                    var items = new List<object>();
                    foreach (object item in list)
                        items.Add(Normalize(item));
                    return items.Any(item => item != null) ? items : null;
                default:
                    throw new ArgumentException("Unsupported value type: " + value.GetType());
            }
        }

        // JSON text to caller-style values (whole numbers long, other numbers double); Normalize follows.
        internal static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                        dict[p.Name] = FromJson(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(FromJson).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt64(out long l))
                        return l;
                    double d = e.GetDouble();
                    if (d == Math.Floor(d) && Math.Abs(d) < 9e18)
                        return (long)d;
                    return d;
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
