/// <summary>
/// Screens in declared order; None, the default value, is 0.
/// </summary>
public enum SMScene
{
    None,
    Home,
    Shop,
    DailyReward,
    Hero,
    Sword,
    Pet,
    Ingame,
    Rate,
    Revive,
    Win,
    Achievement
}
