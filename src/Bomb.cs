/*
 * A spinning projectile that explodes on its first touch of ground or of a collider tagged
 * MainCollider. On impact it spawns the effect prefab, gives it the owner's current damage,
 * shrinks itself to zero scale, and destroys both after 0.4 seconds. Init must run before any
 * impact, because the impact reads damage through owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    [SerializeField] private GameObject effect;
    [SerializeField] private float speedRotate;
    private bool collided = false;
    private Enemy owner;

    public void Init(Enemy own)
    {
        owner = own;
    }

    private void Update()
    {
        transform.Rotate(new Vector3(0, 0, 50) * speedRotate * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Transform parentTrans = collision.transform.parent;

        // Returns when the collider has a parent on layer 0. Colliders with no parent, or with a
        // parent on any other layer, go on to the checks below.
        if (!(parentTrans == null || parentTrans.gameObject.layer != 0))
            return;

        if (!collided && (collision.gameObject.layer == LayerMask.NameToLayer("Ground") || collision.CompareTag("MainCollider")))
        {
            // Set first, so any later trigger during the 0.4 second wait spawns no second effect.
            collided = true;
            var eff = effect.Spawn(null, transform.position);
            eff.GetComponent<EnemyWeaponDamage>().Damage = owner.enemyInfo.CurrentMode.Damage;

            // Zero scale hides the bomb, but the object stays alive so the coroutine can finish.
            gameObject.transform.localScale = Vector3.zero;
            StartCoroutine(IEDestroy(eff));

        }
    }

    private IEnumerator IEDestroy(GameObject effect)
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(effect);
        Destroy(gameObject);
    }
}
