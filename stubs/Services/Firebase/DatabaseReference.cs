// Stand-in for Firebase.Database.DatabaseReference (Google Firebase SDK): a path in the tree kept in a file; reads and writes finish at once.
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference
    {
        private readonly string url;
        private readonly string[] path;

        internal DatabaseReference(string url, string[] path)
        {
            this.url = url;
            this.path = path;
        }

        public string Key
        {
            get { return path.Length == 0 ? null : path[path.Length - 1]; }
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(url, path.Concat(StandInDatabase.Split(pathString)).ToArray());
        }

        public StandInTask<DataSnapshot> GetValueAsync()
        {
            // The SDK's task ends later and its ContinueWith runs off the main thread; here the
            // read is done before the task returns.
            return new StandInTask<DataSnapshot>(() => new DataSnapshot(StandInDatabase.Get(url, path)));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            try
            {
                StandInDatabase.Set(url, path, string.IsNullOrEmpty(jsonValue) ? null : JToken.Parse(jsonValue));
                return Task.CompletedTask;
            }
            catch (Exception exception)
            {
                return Task.FromException(exception);
            }
        }
    }
}
