/// <summary>
/// Sword skin ids; SWORD_S1_BASIC is the single value declared here.
/// </summary>
public enum SwordSkin
{
    SWORD_S1_BASIC
}
