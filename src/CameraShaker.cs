/*
 * Pressing M starts a DOTween position shake on this transform, using the duration, strength,
 * vibrato and randomness set in the inspector.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShaker : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Strength = 10;
    public int Vibrato = 10;
    public float Randomness = 10;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            transform.DOShakePosition(Duration, Strength, Vibrato, Randomness);
        }
        
    }
}
