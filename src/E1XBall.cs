/*
 * The ball that EnemyX1 rolls; the player takes the damage of its Boss, the enemy that rolled it.
 */
using UnityEngine;

/// <summary>
/// Rolls the ball sideways in local space, spinning it to match its direction, then hides it after
/// _rollingTime seconds. FreezePosition shows the ball held still, and StartRolling releases it and
/// schedules the stop.
/// </summary>
public class E1XBall : MonoBehaviour
{
    [HideInInspector]
    public Enemy Boss;

    [SerializeField]
    private float _speed = 6f;

    [SerializeField]
    private float _rotateSpeed = 360f;

    [SerializeField]
    private float _rollingTime = 3f;

    private Rigidbody2D _rigidbody;

    private bool _isRolling;

    private bool _goRight;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!_isRolling) return;
        // Moves by the transform, not by the rigidbody; a negative speed sends it left.
        transform.localPosition += Vector3.right * Time.deltaTime * (_goRight ? _speed : -_speed);
        // Negative z turns clockwise, so rolling right spins clockwise.
        transform.Rotate(new Vector3(0f, 0f, (_goRight ? -_rotateSpeed : _rotateSpeed) * Time.deltaTime));
    }

    public void FreezePosition()
    {
        // Drops a pending stop, so an earlier roll cannot hide the ball once it is held again.
        CancelInvoke("StopRolling");
        _isRolling = false;
        gameObject.SetActive(true);
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void StartRolling(bool right)
    {
        _goRight = right;
        _rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        _isRolling = true;
        Invoke("StopRolling", _rollingTime);
    }

    private void StopRolling()
    {
        _isRolling = false;
        gameObject.SetActive(false);
    }
}
