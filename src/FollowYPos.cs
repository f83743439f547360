using DG.Tweening;
using UnityEngine;

public class FollowYPos : MonoBehaviour
{

    [SerializeField] private Transform _cameraTransform;
    public float smoothTime = 0.3F;
    private Vector3 velocity = Vector3.zero;

    void Start()
    {
        
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        if (!_cameraTransform) return;

        transform.position = new Vector3(transform.position.x, _cameraTransform.position.y, 1f);
    }
}
