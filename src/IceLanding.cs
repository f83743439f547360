/*
 * The landing of a falling ice block: once it reaches its spawner's ground it stops, breaks into
 * its broken-ice effect and is removed.
 */
using UnityEngine;

public partial class Ice
{
    private void Collision()
    {
        collided = true;
        isGrounded = true;
        _rigid.velocity = Vector2.zero;
        SpawnBroken();
        Destroy(gameObject);
    }
}
