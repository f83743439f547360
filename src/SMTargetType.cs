/// <summary>
/// Target kinds; HERO shares CHARACTER's value 0, so the two compare equal.
/// </summary>
public enum SMTargetType
{
    CHARACTER = 0,
    GRUMMY_BEAR = 1,
    HERO = CHARACTER
}
