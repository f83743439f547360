/*
 * Values that the server settings can replace at run time.
 */
public static class GlobalConst
{
    /// <summary>
    /// The fan page link; empty until the server settings give one.
    /// </summary>
    public static string URL_FACEBOOK = string.Empty;
}
