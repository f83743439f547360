/// <summary>
/// Kinds of breakable container, numbered in order from 0, so BOX is 0.
/// </summary>
public enum BarrelType
{
    BOX,
    BARREL1,
    BARREL2,
    BARREL3,
    ChestObj
}
