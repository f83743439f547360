/*
 * Number keys of general game events sent through EventDispatcher's int overloads. The chest popup
 * sends ShowingMainCurrency as it closes: the moment its listeners know as
 * EventKey.OnClosedOpenChestPanel, so the two names share one value.
 */
public static class GameEventType
{
    public const int ShowingMainCurrency = (int)EventKey.OnClosedOpenChestPanel;
}
