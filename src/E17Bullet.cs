/*
 * The axe that Enemy17 throws: it arcs from where it is spawned over the distance to the player
 * and is recycled where it lands or when it hits the player or the ground. The player reads the
 * damage from its Owner.
 */
using DG.Tweening;
using UnityEngine;

public class E17Bullet : MonoBehaviour
{
    [HideInInspector]
    public Enemy Owner;

    [SerializeField]
    private float _jumpPower = 3f;

    [SerializeField]
    private float _flySpeed = 8f;

    public void Init(Enemy17 owner, float distance, bool flipX)
    {
        Owner = owner;
        var target = transform.position + (flipX ? Vector3.left : Vector3.right) * distance;
        transform.DOKill();
        transform.DOJump(target, _jumpPower, 1, distance / _flySpeed).SetEase(Ease.Linear)
            .OnComplete(() => gameObject.Recycle());
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") || coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            transform.DOKill();
            gameObject.Recycle();
        }
    }
}
