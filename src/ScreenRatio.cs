/*
 * Screen aspect classes that Utilities.GetRatio picks from the screen size.
 */
public enum ScreenRatio
{
    Ratio4x3,
    Ratio16x9,
    Ratio18x9,
    Ratio19x9
}
