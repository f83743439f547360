// Stand-in for Firebase.Unity.Editor.FirebaseEditorExtensions (Google Firebase SDK): sets the app's database URL.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.DatabaseUrl = databaseUrl;
        }
    }
}
