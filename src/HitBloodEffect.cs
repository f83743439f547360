/*
 * Particle effect that stays stopped after Awake until Show plays it, then recycles its GameObject
 * after _timeToRecycle seconds.
 */
using UnityEngine;

public class HitBloodEffect : MonoBehaviour
{
    private ParticleSystem _particle;

    [SerializeField]
    private float _timeToRecycle = 1f;

    private void Awake()
    {
        if (!_particle)
        {
            _particle = GetComponent<ParticleSystem>();
        }

        _particle.Stop();
    }

    private void Reset()
    {
        gameObject.Recycle();
    }

    public void Show()
    {
        _particle.Play();
        Invoke(nameof(Reset), _timeToRecycle);
    }
}
