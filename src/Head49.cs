/*
 * Invokes onCollisionPlayer whenever a 2D trigger contact is on the Character layer, logging every
 * contact's tag first.
 */
using UnityEngine;

public class Head49 : MonoBehaviour
{
    public System.Action onCollisionPlayer;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(" tag  === " + other.tag);
        if (other.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            onCollisionPlayer.Invoke();
        }
    }

}
