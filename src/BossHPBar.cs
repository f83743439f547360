/*
 * The boss's health bar in the in-game panel, with the boss's name.
 */
using TMPro;
using UnityEngine;

public class BossHPBar : HPBar
{
    [SerializeField] private TMP_Text nameText;

    public void setName(string bossName)
    {
        if (nameText != null)
        {
            nameText.text = bossName;
        }
    }
}
