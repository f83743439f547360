/*
 * A box collider that EnableCollision switches on. It switches itself off on contact with an
 * Enemy-layer object when that object and its parents have no Enemy component, or when the Enemy
 * found is a miniboss.
 */
using UnityEngine;

public class SwordPushCollision : MonoBehaviour {
    private BoxCollider2D collider;

    // Use this for initialization
    void Start() {
        collider = GetComponent<BoxCollider2D>();
    }

    public void EnableCollision() {
        collider.enabled = true;
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.CompareLayer("Enemy")) {
            var enemy = collision.gameObject.GetComponentInParent<Enemy>();
            if (!enemy || enemy.Type == EnemyType.MINIBOSS)
                collider.enabled = false;
        }
    }
}
