/// <summary>
/// Sword unlock states with explicit numbers: Normal 0, ComingSoon 1.
/// </summary>
public enum WeaponUnlockType
{
    Normal = 0,
    ComingSoon = 1
}
