/*
 * Hits the parent Boss2Ball with InpactOnPlayer when this trigger touches solid Ground-layer
 * colliders; the parent must carry a Boss2Ball.
 */
using UnityEngine;

public class CheckGroundLeftRight : MonoBehaviour
{
    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Ground"))
        {
            return;
        }
        // Ground with a PlatformEffector2D, a one-way platform, is passed through.
        if (coll.gameObject.GetComponent<PlatformEffector2D>() == null)
        {
            transform.parent.GetComponent<Boss2Ball>().InpactOnPlayer();
        }
    }
}
