/*
 * Each frame until the sword has landed, box-casts a 0.2 square at this position against the
 * ground mask and stops the sword on any Ground-layer collider that is not tagged
 * SwordEffectSkill.
 */
using UnityEngine;

public class S16TileChecker : MonoBehaviour {
    public S16EffectSword MoveEF;
    RaycastHit2D[] hits;

    void Update() {
        if (MoveEF._isOnGround)
            return;

        hits = Physics2D.BoxCastAll(transform.position, new Vector2(0.2f, 0.2f), 0, Vector2.zero, 0, GameManager.Instance._groundMask);
        foreach (var hit in hits) {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ground") && hit.collider.gameObject.tag != "SwordEffectSkill") {
                MoveEF.StopMoving();
            }
        }
    }
}
