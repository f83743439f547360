/*
 * Joins parts with a separator in one builder: Join("_", "a", "b") gives "a_b"; a null part
 * counts as empty.
 */
using System.Text;

public static class FastStrings
{
    public static string Join(string separator, params string[] parts)
    {
        var builder = new StringBuilder();
        for (var i = 0; i < parts.Length; i++)
        {
            if (i > 0)
            {
                builder.Append(separator);
            }

            builder.Append(parts[i]);
        }

        return builder.ToString();
    }
}
