/*
 * Number keys of general game events sent through EventDispatcher's int overloads; they start at
 * 200 to stay clear of EventKey and EventID.
 */
public static class GameEventType
{
    public const int ShowingMainCurrency = 200;
}
