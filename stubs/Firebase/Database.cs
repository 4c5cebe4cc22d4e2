// A small working replacement for the Firebase Realtime Database: one in-memory database per URL,
// shared by the process. Operations run in the order they are issued, each completing later on
// the thread pool, as over a network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static Dictionary<string, FirebaseDatabase> databases = new Dictionary<string, FirebaseDatabase>();
        static long pushes;

        /// <summary>
        /// Values by their full path, e.g. "SpaceBallsWars/Highscores/-0000000001".
        /// </summary>
        Dictionary<string, object> values = new Dictionary<string, object>();
        Task last = Task.CompletedTask;

        /// <summary>
        /// The database of the URL that the default app holds now.
        /// </summary>
        public static FirebaseDatabase DefaultInstance {
            get {
                lock (databases) {
                    string url = FirebaseApp.DefaultInstance.databaseUrl;
                    if (!databases.ContainsKey(url)) {
                        databases[url] = new FirebaseDatabase();
                    }
                    return databases[url];
                }
            }
        }

        public DatabaseReference RootReference {
            get { return new DatabaseReference(this, ""); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, path);
        }

        internal static void Reset()
        {
            lock (databases) {
                databases.Clear();
            }
        }

        /// <summary>
        /// Keys that sort in the order they were made.
        /// </summary>
        internal static string NewKey()
        {
            // Firebase push keys are 20-character time-based IDs; here they are a dash and a
            // 12-digit counter shared by the process.
            return "-" + Interlocked.Increment(ref pushes).ToString("D12");
        }

        internal Task<T> Run<T>(Func<Dictionary<string, object>, T> operation)
        {
            lock (values) {
                Task<T> next = last.ContinueWith(_ => {
                    lock (values) {
                        return operation(values);
                    }
                }, TaskScheduler.Default);
                last = next;
                return next;
            }
        }
    }

    public class Query
    {
        protected FirebaseDatabase database;
        protected string path;
        bool byValue;

        internal Query(FirebaseDatabase database, string path, bool byValue)
        {
            this.database = database;
            this.path = path;
            this.byValue = byValue;
        }

        public Query OrderByValue()
        {
            return new Query(database, path, true);
        }

        /// <summary>
        /// The children come by key, or by value (ascending) after OrderByValue.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            return database.Run(values => {
                string prefix = path + "/";
                IEnumerable<DataSnapshot> children = values.Keys
                    .Where(k => k.StartsWith(prefix, StringComparison.Ordinal) && k.IndexOf('/', prefix.Length) < 0)
                    .OrderBy(k => k, StringComparer.Ordinal)
                    .Select(k => new DataSnapshot(k.Substring(prefix.Length), values[k], null));
                if (byValue) {
                    // Values are converted to double here, unlike Firebase, which ranks mixed
                    // types before comparing.
                    children = children.OrderBy(c => Convert.ToDouble(c.Value));
                }
                values.TryGetValue(path, out object value);
                return new DataSnapshot(path.Substring(path.LastIndexOf('/') + 1), value, children.ToList());
            });
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase database, string path) : base(database, path, false)
        {
        }

        public FirebaseDatabase Database {
            get { return database; }
        }

        public string Key {
            get { return path.Length == 0 ? null : path.Substring(path.LastIndexOf('/') + 1); }
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(database, path.Length == 0 ? pathString : path + "/" + pathString);
        }

        public DatabaseReference Push()
        {
            return Child(FirebaseDatabase.NewKey());
        }

        public Task SetValueAsync(object value)
        {
            // Only this one path is written; Firebase would also replace the values beneath it.
            return database.Run(values => values[path] = value);
        }
    }

    public class DataSnapshot
    {
        internal DataSnapshot(string key, object value, IEnumerable<DataSnapshot> children)
        {
            Key = key;
            Value = value;
            Children = children;
        }

        public string Key { get; }

        public object Value { get; }

        public IEnumerable<DataSnapshot> Children { get; }
    }
}
