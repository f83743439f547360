/*
 * Bobs the object up and down forever: from its starting height it tweens _yPos units upward over
 * _time seconds, then back down, using the chosen ease.
 */
using DG.Tweening;
using UnityEngine;

public class FinishGateAnimation : MonoBehaviour
{
    Vector3 _position;

    [SerializeField] float _yPos = 1f;
    [SerializeField] float _time = 0.5f;
    [SerializeField] Ease _easyType = Ease.InOutQuint;

    // Use this for initialization
    void Start()
    {
        _position = transform.position;
        DoAnimation();
    }

    void DoAnimation()
    {
        transform.DOMoveY(_yPos + _position.y, _time).SetLoops(-1, LoopType.Yoyo).SetEase(_easyType);
    }


}
