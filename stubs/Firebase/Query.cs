// Stand-in for the Firebase Realtime Database's queries and references. Every task returned is already complete
// (faulted where the path is denied);
// child events belong to the path, whichever query or reference object they are added through.
using System.Text.Json;

namespace Firebase.Database
{
    public class Query
    {
        enum Order { Key, Child, Value }

        internal readonly FirebaseDatabase db;
        internal readonly string[] path;
        Order order;
        string[] orderPath;
        object start, end;          // string, double or bool; null when not set
        int limitFirst, limitLast;  // 0 when not set
        bool isQuery;               // any ordering, filter or limit given

        internal Query(FirebaseDatabase db, string[] path)
        {
            this.db = db;
            this.path = path;
        }

        Query(Query q)
        {
            db = q.db;
            path = q.path;
            order = q.order;
            orderPath = q.orderPath;
            start = q.start;
            end = q.end;
            limitFirst = q.limitFirst;
            limitLast = q.limitLast;
            isQuery = true;
        }

        /// <summary>
        /// Each call copies the query and replaces only what it sets, so a second ordering, bound
        /// or limit overwrites the first, and LimitToFirst with LimitToLast applies both; Firebase
        /// throws on such repeated calls.
        /// </summary>
        public Query OrderByChild(string path) => new Query(this) { order = Order.Child, orderPath = Split(path) };
        public Query OrderByValue() => new Query(this) { order = Order.Value };
        public Query EqualTo(string value) => new Query(this) { start = value, end = value };
        public Query EqualTo(double value) => new Query(this) { start = value, end = value };
        public Query EqualTo(bool value) => new Query(this) { start = value, end = value };
        public Query StartAt(string value) => new Query(this) { start = value };
        public Query StartAt(double value) => new Query(this) { start = value };
        public Query EndAt(string value) => new Query(this) { end = value };
        public Query EndAt(double value) => new Query(this) { end = value };
        public Query LimitToFirst(int limit) => new Query(this) { limitFirst = limit };
        public Query LimitToLast(int limit) => new Query(this) { limitLast = limit };

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add => db.AddHandler(path, FirebaseDatabase.EventKind.Added, value);
            remove => db.RemoveHandler(path, FirebaseDatabase.EventKind.Added, value);
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add => db.AddHandler(path, FirebaseDatabase.EventKind.Changed, value);
            remove => db.RemoveHandler(path, FirebaseDatabase.EventKind.Changed, value);
        }

        public event EventHandler<ChildChangedEventArgs> ChildRemoved
        {
            add => db.AddHandler(path, FirebaseDatabase.EventKind.Removed, value);
            remove => db.RemoveHandler(path, FirebaseDatabase.EventKind.Removed, value);
        }

        internal string LastKey => path.Length == 0 ? null : path[path.Length - 1];

        internal static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        // A plain reference gives its node; a query gives the matching children in query order (null when none).
        public Task<DataSnapshot> GetValueAsync()
        {
            if (db.Denial(path) is Exception denied)
                return Task.FromException<DataSnapshot>(denied);
            object node = db.Get(path);
            if (!isQuery)
                return Task.FromResult(new DataSnapshot(LastKey, node));
            var children = FirebaseDatabase.Children(node)
                .Select(c => (Child: c, By: OrderValue(c)))
                .Where(c => Within(c.By))
                .ToList();
            children.Sort((a, b) =>
            {
                int c = CompareValues(a.By, b.By);
                return c != 0 ? c : string.CompareOrdinal(a.Child.Key, b.Child.Key);
            });
            if (limitFirst > 0 && children.Count > limitFirst)
                children = children.Take(limitFirst).ToList();
            if (limitLast > 0 && children.Count > limitLast)
                children = children.Skip(children.Count - limitLast).ToList();
            Dictionary<string, object> result = null;
            if (children.Count > 0)
            {
                result = new Dictionary<string, object>();
                foreach (var c in children)
                    result[c.Child.Key] = c.Child.Value;
            }
            return Task.FromResult(new DataSnapshot(LastKey, result));
        }

        object OrderValue(KeyValuePair<string, object> child)
        {
            if (order == Order.Child)
                return FirebaseDatabase.GetAt(child.Value, orderPath);
            // Keys are compared here as ordinal strings, so "10" sorts before "9" because '1' is
            // below '9'; Firebase puts keys that parse as 32-bit integers first, in numeric order.
            return order == Order.Value ? child.Value : child.Key;
        }

        // Order of values: missing, false, true, numbers, strings, objects.
        static int Rank(object v)
        {
            switch (v)
            {
                case null: return 0;
                case bool b: return b ? 2 : 1;
                case long or double: return 3;
                case string: return 4;
                default: return 5;
            }
        }

        static int CompareValues(object a, object b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb)
                return ra.CompareTo(rb);
            if (a is long la && b is long lb)
                return la.CompareTo(lb);
            if (ra == 3)
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (ra == 4)
                return string.CompareOrdinal((string)a, (string)b);
            return 0;
        }

        // A value of another kind than a bound (bool, number, string) lies outside it.
        bool Within(object v)
        {
            // Firebase bounds follow the full ordering of Rank, so in Firebase StartAt(5) also
            // admits string and object values and EndAt("m") admits numbers; here both are left
            // out.
            return (start == null || SameKind(v, start) && CompareValues(v, start) >= 0)
                && (end == null || SameKind(v, end) && CompareValues(v, end) <= 0);
        }

        static bool SameKind(object v, object bound) => v is bool ? bound is bool : Rank(v) == Rank(bound);
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase db, string[] path) : base(db, path)
        {
        }

        // Last path segment; null for the root.
        public string Key => LastKey;

        /// <summary>
        /// No key check is made here; Firebase rejects paths holding '.', '#', '$', '[' or ']'.
        /// </summary>
        public DatabaseReference Child(string path) => new DatabaseReference(db, this.path.Concat(Split(path)).ToArray());

        // A new child with a unique key; nothing is written until a value is set.
        public DatabaseReference Push() => Child(db.NewPushKey());

        public Task SetValueAsync(object value)
        {
            if (db.Denial(path) is Exception denied)
                return Task.FromException(denied);
            db.Write(path, FirebaseDatabase.Normalize(value));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string json)
        {
            if (db.Denial(path) is Exception denied)
                return Task.FromException(denied);
            using var doc = JsonDocument.Parse(json);
            db.Write(path, FirebaseDatabase.Normalize(FirebaseDatabase.FromJson(doc.RootElement)));
            return Task.CompletedTask;
        }

        public Task RemoveValueAsync()
        {
            if (db.Denial(path) is Exception denied)
                return Task.FromException(denied);
            db.Write(path, null);
            return Task.CompletedTask;
        }
    }
}
