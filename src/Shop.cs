public static class Shop
{
    // Login rewards store a chest as its offset from LogTime: Chest1 is chest id 1.
    public enum BuyType
    {
        LogTime,
        Chest1,
        Chest2,
        Chest3,
        Chest4
    }
}
