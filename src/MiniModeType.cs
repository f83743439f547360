/// <summary>
/// DEFEND is 0, MATRIX 1 and JUMPQUEST 2. HORIZTAL and RESOUCE share DEFEND's value, so they cannot
/// be told apart from DEFEND.
/// </summary>
public enum MiniModeType
{
    DEFEND = 0,
    MATRIX = 1,
    JUMPQUEST = 2,
    HORIZTAL = DEFEND,
    RESOUCE = DEFEND
}
