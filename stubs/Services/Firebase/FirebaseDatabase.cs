// Stand-in for Firebase.Database.FirebaseDatabase (Google Firebase SDK): the database at the default app's URL, a tree kept in a file.
namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private readonly string url;

        private FirebaseDatabase(string url)
        {
            this.url = url;
        }

        public static FirebaseDatabase DefaultInstance
        {
            get { return new FirebaseDatabase(FirebaseApp.DefaultInstance.DatabaseUrl); }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(url, new string[0]); }
        }
    }
}
