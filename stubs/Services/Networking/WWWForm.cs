// Stand-in for UnityEngine.WWWForm (Unity engine): the posted fields, handed to GameServerStandIn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }
    }
}
