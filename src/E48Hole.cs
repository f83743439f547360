/*
 * Calls onCollisionPlayer when a MainCollider-tagged collider enters the trigger, so a subscriber
 * must assign it first.
 */
using UnityEngine;

public class E48Hole : MonoBehaviour
{
    public System.Action onCollisionPlayer;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("MainCollider"))
        {
            onCollisionPlayer();
        }
    }
}
