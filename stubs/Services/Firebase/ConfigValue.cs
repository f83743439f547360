// Stand-in for Firebase.RemoteConfig.ConfigValue (Google Firebase SDK): a value read as the caller's type, as the SDK converts it from text.
using System;
using System.Globalization;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(object value)
        {
            text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public string StringValue
        {
            get { return text; }
        }

        public long LongValue
        {
            get { return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : 0; }
        }
    }
}
