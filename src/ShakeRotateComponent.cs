/*
 * When runOnAwake is set, shakes the transform's rotation with DOTween on Awake and on each
 * enable: once for half a second, or for a whole day when loop is set. The tween's callbacks keep
 * isPlaying current so that OnEnable skips a new shake while one is running.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeRotateComponent : MonoBehaviour
{
    [SerializeField]
    private bool runOnAwake;

    [SerializeField]
    private bool loop;

    private bool isPlaying;

    [SerializeField]
    private float force = 5f;

    [SerializeField]
    private int vibrato = 10;

    private void Awake()
    {
        if (runOnAwake)
        {
            if (loop)
            {
                DoShake(24 * 60 * 60);
            }
            else
            {
                DoShake(0.5f);
            }
        }
    }

    private void OnEnable()
    {
        if (isPlaying)
        {
            return;
        }

        if (runOnAwake)
        {
            if (loop)
            {
                DoShake(24 * 60 * 60);
            }
            else
            {
                DoShake(0.5f);
            }
        }
    }

    private void OnDisable()
    {
        // Passing true completes the tween before killing it, so OnComplete clears isPlaying and
        // the next OnEnable can start a fresh shake.
        transform.DOKill(true);
    }

    private void DoShake(float time)
    {
        isPlaying = true;
        transform.DOShakeRotation(time, force, vibrato).OnUpdate(() => { isPlaying = true; }).OnComplete(() => { isPlaying = false; });
    }
}
