/*
 * An EnemyWeaponDamage subtype that adds no members of its own.
 */
using UnityEngine;

public class E49Smoke : EnemyWeaponDamage
{
}
