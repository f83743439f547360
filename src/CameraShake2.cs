/*
 * Jitters a transform's local position randomly while shakeDuration counts down, then snaps it
 * back to where it was when enabled.
 */
using UnityEngine;

public class CameraShake2 : MonoBehaviour
{
    public float shakeDuration = 0f;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    public Transform camTransform;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest position is taken on enable, so moves made to the transform while enabled are
        // overwritten.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // With decreaseFactor 1, a shakeDuration of 0.5 lasts half a second; setting it from
            // outside starts a shake.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
