/*
 * A pooled bomb that flies under physics after one of two Init overloads, then explodes on
 * touching the Character or Ground layer or when its timeout runs out. Both overloads reset the
 * sprite, the collider and the damage, then call Rearm. DoExplosion freezes the body, hides the
 * sprite, shows the explosion effect, widens the collider, disables it and recycles the object.
 * The _exploding flag allows one explosion per throw until the next Rearm.
 */
using System.Collections;
using UnityEngine;

public class E15Bomb : MonoBehaviour
{
    [SerializeField]
    private EnemyWeaponDamage _weaponDamage;
    [SerializeField]
    private GameObject _exploreEF;
    [SerializeField]
    private float[] _velocityX;
    [SerializeField]
    private float[] _velocityY;
    /// <summary>
    /// The collider uses this radius in flight and _exploreRadius during the blast, so the blast
    /// can reach farther than the bomb itself.
    /// </summary>
    [SerializeField]
    private float _defaultRadius = .62f;
    [SerializeField]
    private float _exploreRadius = .92f;
    [SerializeField]
    private float _timeToRecycle = 5f;
    private Rigidbody2D _rigid;
    private SpriteRenderer _spriteRen;
    private CircleCollider2D _collider;
    /// <summary>
    /// Set by DoExplosion and cleared by Rearm, so triggers and the timer can't start a second
    /// explosion.
    /// </summary>
    private bool _exploding;

    private void Awake()
    {
        _rigid = GetComponent<Rigidbody2D>();
        _spriteRen = GetComponent<SpriteRenderer>();
        _collider = GetComponent<CircleCollider2D>();
    }

    // Each throw of a pooled bomb starts live: falling, spinning, with its own timeout.
    private void Rearm()
    {
        _exploding = false;
        _rigid.isKinematic = false;
        _rigid.freezeRotation = false;
        CancelInvoke("StartExplosion");
        Invoke("StartExplosion", _timeToRecycle);
    }

    private void StartExplosion()
    {
        StartCoroutine(DoExplosion());
    }

    /// <summary>
    /// turn indexes _velocityX and _velocityY; its default of 1 needs at least two entries in each
    /// array.
    /// </summary>
    public void Init(bool faceLeft, int damage, int turn = 1)
    {
        _exploreEF.SetActive(false);
        _spriteRen.enabled = true;
        _collider.radius = _defaultRadius;
        _collider.enabled = true;
        _weaponDamage.Damage = damage;
        Rearm();
        // The start offset and tilt are set in local space for each facing; facing left negates
        // the X velocity.
        if (faceLeft)
        {
            transform.localPosition = new Vector3(.93f, 3.94f);
            transform.eulerAngles = new Vector3(0f, 0f, -34.5f);
            _rigid.velocity = new Vector2(-_velocityX[turn], _velocityY[turn]);
        }
        else
        {
            transform.localPosition = new Vector3(-.95f, 3.85f);
            transform.eulerAngles = new Vector3(0f, 0f, 117.5f);
            _rigid.velocity = new Vector2(_velocityX[turn], _velocityY[turn]);
        }
    }

    /// <summary>
    /// Places the bomb in world space, always uses velocity entry 0, and adds spin in the throw
    /// direction.
    /// </summary>
    public void Init(Vector2 startPosition, bool faceLeft, int damage)
    {
        _exploreEF.SetActive(false);
        _spriteRen.enabled = true;
        _collider.radius = _defaultRadius;
        _collider.enabled = true;
        _weaponDamage.Damage = damage;
        Rearm();
        transform.position = startPosition;
        _rigid.AddTorque(!faceLeft ? 1000f : -1000f);
        _rigid.velocity = !faceLeft ? new Vector2(_velocityX[0], _velocityY[0]) : new Vector2(-_velocityX[0], _velocityY[0]);
    }

    private void Caculate()
    {
        if (!PlayerController.Instance)
        {
            return;
        }
        var pos = PlayerController.Instance.transform.position;
        var distance = Vector3.Distance(PlayerController.Instance.transform.position, transform.position);
        Utilities.Log(1 - distance / 10);
        if (distance > 10)
        {
            _rigid.velocity = (pos - transform.position).normalized * (-(20f * (1 - (distance / 10))));
        }
        else
        {
            _rigid.velocity = Vector2.zero;
        }
    }

    private IEnumerator DoExplosion()
    {
        // OnTriggerStay2D fires on every physics step while overlapping, so without this guard
        // each step would restart the sequence.
        if (_exploding)
        {
            yield break;
        }
        _exploding = true;
        // Stops the timeout from starting another explosion once a trigger has set this one off.
        CancelInvoke("StartExplosion");
        transform.rotation = Quaternion.identity;
        _rigid.freezeRotation = true;
        _rigid.velocity = Vector2.zero;
        // Kinematic with zero velocity keeps the blast in place, unaffected by gravity.
        _rigid.isKinematic = true;
        _spriteRen.enabled = false;
        _exploreEF.SetActive(true);
        // Timeline from the trigger: effect at 0 s, collider widened at .05 s, collider off at .13
        // s, recycled at .23 s.
        yield return new WaitForSeconds(.05f);
        _collider.radius = _exploreRadius;
        yield return new WaitForSeconds(.08f);
        _collider.enabled = false;
        yield return new WaitForSeconds(.1f);
        gameObject.Recycle();
    }

    /// <summary>
    /// Stay rather than Enter also catches contact that already exists when the bomb is reused.
    /// </summary>
    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            Utilities.Log("Bomb trigger character");
            StartCoroutine(DoExplosion());
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Utilities.Log("Bomb trigger ground");
            StartCoroutine(DoExplosion());
        }
    }
}
