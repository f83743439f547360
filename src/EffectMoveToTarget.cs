/*
 * Exposes DoMoveToTarget, whose body is empty, so calling it has no effect.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EffectMoveToTarget : MonoBehaviour
{
    public void DoMoveToTarget(float duration, List<Vector2> node)
    {
    }
}
