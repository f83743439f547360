/*
 * Stores the given Boss in the serialized damage bounding-box info.
 */
using UnityEngine;

public class BossE40SkillEF : MonoBehaviour
{
    [SerializeField]
    private BoundingBoxInfo _damageInfo;

    public void SetDamage(Boss boss)
    {
        _damageInfo.bossInfo = boss;
    }
}
