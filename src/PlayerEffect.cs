/*
 * Plays a fixed Animator state each time the object is enabled. Once that state has played past
 * one full cycle and no transition is running, the object returns itself through Recycle. With
 * loop set it stays alive.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerEffect : MonoBehaviour
{
    public string animationStateName = string.Empty;

    public bool loop;

    private Animator _animator;

    private void OnEnable()
    {
        if (!_animator)
        {
            _animator = GetComponent<Animator>();
        }

        if (_animator)
        {
            _animator.Play(animationStateName, 0);
        }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A normalizedTime above 1 means at least one full pass of the clip. It also passes 1 for
        // looping clips, so the loop flag alone decides whether the effect survives.
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !_animator.IsInTransition(0))
        {
            hide();
        }
    }

    private void hide()
    {
        if (loop == true)
        {
            return;
        }

        gameObject.Recycle();
    }
}
