/*
 * Spawns an Ice prefab at SpawnPoint and mirrors it horizontally when _normalForce.x is negative.
 * It then gives the Ice component the parent's position and a direction, moving right when the
 * parent's x scale is positive. Finally it starts the ice and calls ChangeVelocity.
 */
using UnityEngine;

public class DropIceSpawner : MonoBehaviour
{
    public Transform SpawnPoint;
    public GameObject Ice;


    [SerializeField]
    private Vector2 _delaySpawn;

    [SerializeField]
    private Vector2 _normalForce;

    [SerializeField]
    private Vector2 _quickerForce;

    private void DropIce()
    {
        var go = Instantiate(Ice, SpawnPoint.position, Quaternion.identity);
        if (_normalForce.x < 0)
        {
            go.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        
        var ice = go.GetComponent<Ice>();
        ice.parentPos = transform.parent.position;

        ice.MoveRight = transform.parent.localScale.x > 0;
        ice.startMoving = true;
        ice.ChangeVelocity();
    }
}
