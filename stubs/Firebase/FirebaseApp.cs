// Stand-in for the Firebase Unity SDK's app and its editor extension: the app holds the URL of the
// database that FirebaseDatabase.DefaultInstance opens.
namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        internal string databaseUrl = "";
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.databaseUrl = databaseUrl;
        }
    }
}
