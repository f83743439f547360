/*
 * Spins its object around the z axis while enabled, e.g. the gear of an ice platform.
 */
using UnityEngine;

public class RotationAround : MonoBehaviour
{
    [SerializeField]
    private float _speed = 90f;

    private void Update()
    {
        transform.Rotate(new Vector3(0f, 0f, _speed * Time.deltaTime));
    }
}
