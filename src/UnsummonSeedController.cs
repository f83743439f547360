/*
 * Seed that turns into an Enemy9 with Turn 0 when a SwordEffectSkill-layer collider touches it,
 * then returns itself to the pool.
 */
using UnityEngine;
using Spine;

public class UnsummonSeedController : MonoBehaviour
{
    public GameObject Enemy9;

    void Start()
    {
    }

    void Grow()
    {
        var enemySummoned = Enemy9.Spawn(transform.position);
        var compGrow = enemySummoned.GetComponent<Enemy9>();
        // Turn 0 skips the summoned auto-grow in Enemy9.Start and blocks loot in GoDie.
        compGrow.Turn = 0;
        gameObject.Recycle();
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("SwordEffectSkill")) return;
        Grow();
    }
}
