/*
 * Makes a star orbit a target transform. Init stores the target, start angle, direction and a
 * callback, hides the object, and after delayTime calls StartMove, which snaps the star onto the
 * circle, shows it with its particle and begins the motion; the trail follows 0.5 s later. Each
 * frame the centre is re-read from the target and the angle grows by rotateSpeed degrees per
 * second. Disappear turns off the particle and trail and fires the animator trigger, while
 * StopMove halts motion, runs the callback and recycles the star.
 */
using UnityEngine;

public class StarMoveAround : MonoBehaviour {
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private float _delayTime;
    [SerializeField]
    private GameObject _particle;
    [SerializeField]
    private GameObject _trail;

    Animator _anim;

    [SerializeField]
    float Radius = 2f;
    /// <summary>
    /// Speed in degrees per second, 100 by default.
    /// </summary>
    float rotateSpeed = 50f * 2f;

    Vector2 _centre;
    float _angle;

    bool _move;
    private System.Action onDisappearCallback;

    private void Awake() {
        _anim = GetComponent<Animator>();
    }

    void Update() {
        if (!_move) return;
        _centre = _target.position;
        _angle += rotateSpeed * Time.deltaTime;

        UpdatePosition();
    }

    public void Init(Transform target, float angle, float delayTime, bool rightFace, System.Action triggerEnemyCallback) {
        _target = target;
        onDisappearCallback = triggerEnemyCallback;
        _angle = angle;
        // The sign sets the direction, positive when facing right and negative when facing left;
        // taking Abs first stops repeated Init calls from flipping it back.
        rotateSpeed = Mathf.Abs(rotateSpeed) * (rightFace ? 1 : -1);
        gameObject.SetActive(false);
        Invoke("StartMove", delayTime);
    }

    private void UpdatePosition() {
        // An angle of 0 puts the star straight above the centre (sin 0, cos 1), and 90 degrees
        // puts it Radius units to the right.
        Vector2 offset = new Vector2(Mathf.Sin(_angle * Mathf.Deg2Rad), Mathf.Cos(_angle * Mathf.Deg2Rad)) * Radius;
        transform.position = (Vector3)(_centre + offset);
    }

    private void ResetVariables() {
        _centre = _target.position;
        _trail.SetActive(false);
        _particle.SetActive(false);
        UpdatePosition();
    }

    private void StartMove() {
        ResetVariables();
        gameObject.SetActive(true);
        _particle.SetActive(true);
        _move = true;
        Invoke("EnableTrail", 0.5f);
    }

    void EnableTrail() {
        // Skips the trail if Disappear turned the particle off during the 0.5 s wait.
        if (_particle.activeSelf)
            _trail.SetActive(true);
    }

    public void StopMove() {
        _move = false;
        if (onDisappearCallback != null)
            onDisappearCallback();
        DestroyMe();
    }

    public void Disappear() {
        _particle.SetActive(false);
        _trail.SetActive(false);
        _anim.SetTrigger("Disappear");
    }

    void DestroyMe() {
        this.Recycle();
    }
}
