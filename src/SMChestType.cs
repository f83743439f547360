/// <summary>
/// Chest kinds with fixed numeric values from 0 to 4.
/// </summary>
public enum SMChestType
{
    Free = 0,
    Normal = 1,
    Rare = 2,
    Epic = 3,
    MiniModeReward = 4
}
