/*
 * The player's health bar, found by its "PlayerHPBar" tag.
 */
public class PlayerHPBar : HPBar
{
}
