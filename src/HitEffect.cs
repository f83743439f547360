/*
 * Hit flash whose Animator is disabled and slash particles stopped in Awake, so a spawned copy
 * stays idle until Show. Show enables the animator, plays it and the particles, then recycles the
 * object after _timeToRecycle seconds.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour
{
    private Animator _animator;

    [SerializeField]
    private ParticleSystem _slashEF;

    [SerializeField]
    private float _timeToRecycle = 0.2f;

    private void Awake()
    {
        if (!_animator)
        {
            _animator = GetComponent<Animator>();
        }

        if (!_slashEF)
        {
            _slashEF = transform.GetComponentInChildren<ParticleSystem>();
        }

        _animator.enabled = false;
        _slashEF.Stop();
    }

    private void Reset()
    {
        gameObject.Recycle();
    }

    public void Show()
    {
        _animator.enabled = true;
        _animator.Play(0);
        _slashEF.Play();
        Invoke(nameof(Reset), _timeToRecycle);
    }
}
