/*
 * Damage that an enemy's weapon, bomb or smoke deals to the player who touches it; the owner sets
 * it when it spawns the object.
 */
using UnityEngine;

public class EnemyWeaponDamage : MonoBehaviour
{
    public int Damage;
}
