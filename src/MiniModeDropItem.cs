/*
 * Marks a dropped item with the mini-mode target type it counts as.
 */
using UnityEngine;

public class MiniModeDropItem : MonoBehaviour
{
    public MiniModeTargetItem Type;
}
