/// <summary>
/// Tutorial kinds: Attack1, Attack2 and Jump, numbered from zero by default.
/// </summary>
public enum TutorialType
{
    Attack1,
    Attack2,
    Jump
}
