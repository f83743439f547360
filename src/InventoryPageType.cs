/// <summary>
/// Inventory pages: Sword, Hero and Pet, valued 0 to 2.
/// </summary>
public enum InventoryPageType
{
    Sword,
    Hero,
    Pet
}
