/*
 * Percent rolls on a rate: 25f.GetDecision() passes about one time in four, as
 * Utilities.GetDecision(25f) does.
 */
public static class FloatExtensions
{
    public static bool GetDecision(this float rate)
    {
        return Utilities.GetDecision(rate);
    }
}
