/*
 * Plays a clip once and recycles its GameObject 0.1 s after the clip ends (2.1 s for a 2 s clip);
 * a null clip returns before anything is scheduled.
 */
using UnityEngine;

public class SEPlayer : MonoBehaviour
{
    [SerializeField] private AudioSource _audioSource;

    public void Play(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        float time = clip.length;

        _audioSource.clip = clip;
        _audioSource.Play();
        Invoke("Destroy", time + 0.1f);
    }

    private void Destroy()
    {
        gameObject.Recycle();
    }
}
