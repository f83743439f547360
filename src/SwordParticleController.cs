/*
 * Wraps the first particle system found in this object or its children. It is stopped on wake,
 * played by PlayEF facing the player's direction, and stopped by StopEF, and Update deactivates
 * the object once the system reports stopped.
 */
using UnityEngine;

public class SwordParticleController : MonoBehaviour {
    ParticleSystem _mainParticle;
    private void Awake() {
        _mainParticle = transform.GetComponentInChildren<ParticleSystem>();
        if (_mainParticle)
            _mainParticle.Stop();
    }

    // Update is called once per frame
    void Update() {
        if (_mainParticle.isStopped) {
            gameObject.SetActive(false);
        }
    }

    public void PlayEF() {
        if (!_mainParticle)
            return;
        transform.localScale = new Vector3(PlayerController.Instance.transform.localScale.x, 1, 1);
        // Any player x scale other than 1, such as -1, turns the effect 180 degrees about Y.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.localScale.x != 1 ? 180 : 0, transform.eulerAngles.z);
        gameObject.SetActive(true);
        _mainParticle.Play();
    }

    public void StopEF() {
        if (!_mainParticle)
            return;

        _mainParticle.Stop();
    }
}
