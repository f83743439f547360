// Stand-in for Firebase.Database.DataSnapshot (Google Firebase SDK): a copy of a node of the tree.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DataSnapshot
    {
        private readonly JToken node;

        internal DataSnapshot(JToken node)
        {
            this.node = node;
        }

        public object Value
        {
            get { return ToValue(node); }
        }

        public string GetRawJsonValue()
        {
            return node == null ? null : node.ToString(Formatting.None);
        }

        private static object ToValue(JToken token)
        {
            if (token is JObject obj)
            {
                return obj.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value));
            }

            if (token is JArray array)
            {
                return array.Select(ToValue).ToList();
            }

            return token == null ? null : ((JValue)token).Value;
        }
    }
}
