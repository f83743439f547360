/*
 * Links a hit-box object back to the enemy and boss it belongs to.
 */
using UnityEngine;

public class BoundingBoxInfo : MonoBehaviour
{
    public Enemy rootParent;
    public Boss bossInfo;
}
