/// <summary>
/// Map kinds numbered from 0: NORMAL 0, BOSS 1, ENDLESS 2, then the three MINIMODE values 3 to 5.
/// </summary>
public enum MapType
{
    NORMAL = 0,
    BOSS,
    ENDLESS,
    MINIMODE_DEFEND,
    MINIMODE_MATRIX,
    MINIMODE_JUMP
}
