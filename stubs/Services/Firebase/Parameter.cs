// Stand-in for Firebase.Analytics.Parameter (Google Firebase SDK): a named event value, printed.
namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string name;
        private readonly object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return string.Format("{0}={1}", name, value);
        }
    }
}
