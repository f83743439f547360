/*
 * Carries the sword that spawned a sword-skill effect, so an enemy the effect hits takes that
 * sword's damage.
 */
using UnityEngine;

public class DamageInfo : MonoBehaviour
{
    private WeaponInfor _weaponInfor;

    public void SetInfo(WeaponInfor weaponInfor)
    {
        _weaponInfor = weaponInfor;
    }

    public WeaponInfor GetDamage()
    {
        return _weaponInfor;
    }
}
