/// <summary>
/// Tutorial steps, from ClaimNewBie to Done; Tracking.LogTutorial sends each step's name.
/// </summary>
public enum TutorialStep
{
    ClaimNewBie,
    LookatSowrdBag,
    ExtractMa,
    CraftTrinity,
    DirectLv11,
    Play,
    Done
}
