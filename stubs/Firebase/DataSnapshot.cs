// Stand-in for the Firebase Realtime Database's snapshot and child event arguments; also writes compact JSON.
using System.Globalization;
using System.Text;

namespace Firebase.Database
{
    /// <summary>
    /// Has none of the real snapshot's Exists, Child, HasChild, Children, Reference or GetValue
    /// members; only Key, Value, ChildrenCount and GetRawJsonValue are offered.
    /// </summary>
    public class DataSnapshot
    {
        readonly object node;

        // node is a tree node (never changed later); a query passes an object whose order is the query order.
        internal DataSnapshot(string key, object node)
        {
            Key = key;
            this.node = node;
        }

        public string Key { get; }

        // A fresh copy; null when absent.
        public object Value => Copy(node);

        public long ChildrenCount => FirebaseDatabase.Children(node).Count;

        public string GetRawJsonValue()
        {
            return node == null ? null : ToJson(node);
        }

        static object Copy(object node)
        {
            if (node is Dictionary<string, object> dict)
            {
                var copy = new Dictionary<string, object>();
                foreach (var e in dict)
                    copy[e.Key] = Copy(e.Value);
                return copy;
            }
            if (node is List<object> list)
                return list.Select(Copy).ToList();
            return node;
        }

        internal static string ToJson(object node)
        {
            var sb = new StringBuilder();
            WriteJson(sb, node);
            return sb.ToString();
        }

        static void WriteJson(StringBuilder sb, object node)
        {
            switch (node)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    sb.Append(UnityEngine.JsonUtility.Quote(s));
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case long l:
                    sb.Append(l.ToString(CultureInfo.InvariantCulture));
                    break;
                case double d:
                    sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Dictionary<string, object> dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (var e in dict)
                    {
                        if (!first)
                            sb.Append(',');
                        first = false;
                        sb.Append(UnityEngine.JsonUtility.Quote(e.Key));
                        sb.Append(':');
                        WriteJson(sb, e.Value);
                    }
                    sb.Append('}');
                    break;
                case List<object> list:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                            sb.Append(',');
                        WriteJson(sb, list[i]);
                    }
                    sb.Append(']');
                    break;
            }
        }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
    }
}
