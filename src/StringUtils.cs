/*
 * Cuts a text around a mark: GetAfter("Assets/Scenes/Game.unity", "/") gives "Game.unity" and
 * GetBefore("Game.unity", ".") gives "Game". Without the mark the text comes back whole.
 */
public static class StringUtils
{
    /// <summary>
    /// The part before the first mark.
    /// </summary>
    public static string GetBefore(string text, string mark)
    {
        var index = text.IndexOf(mark, System.StringComparison.Ordinal);
        return index < 0 ? text : text.Substring(0, index);
    }

    /// <summary>
    /// The part after the last mark.
    /// </summary>
    public static string GetAfter(string text, string mark)
    {
        var index = text.LastIndexOf(mark, System.StringComparison.Ordinal);
        return index < 0 ? text : text.Substring(index + mark.Length);
    }
}
