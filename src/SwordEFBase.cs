/*
 * A sword effect that slides at moveSpeed in its facing direction every frame. When it hits
 * anything in the ground mask, it stops its rigidbody, freezes Y, drops gravity, becomes a
 * trigger, sets ActiveDamage, activates its children, and recycles after timeToDestroy seconds.
 */
using UnityEngine;

public class SwordEFBase : MonoBehaviour {
    public WeaponInfor SwordInfo;
    public bool ActiveDamage;
    public SwordEffectType type;

    bool isGrounded;
    Rigidbody2D _rigid;
    Collider2D _colider;

    public float moveSpeed = 3;
    public bool GoRight = true;
    public float timeToDestroy = 0.5f;

    private void Awake() {
        _rigid = GetComponent<Rigidbody2D>();
        _colider = GetComponent<Collider2D>();

    }

    private void Start() {
        // A quaternion with only a y component is a half turn about Y, which mirrors the effect
        // when it faces left.
        transform.rotation = !GoRight ? new Quaternion(0, 180, 0, 0) : Quaternion.identity;
    }

    void Update() {
        Vector3 direction = GoRight ? Vector3.right : Vector3.left;
        // Moves the transform directly each frame, independent of the rigidbody velocity that is
        // cleared on landing.
        transform.localPosition += direction * Time.deltaTime * moveSpeed;
    }


    protected virtual void OnCollisionEnter2D(Collision2D coll) {
        if (GameManager.Instance._groundMask.Contains(coll.gameObject.layer)) {
            _rigid.velocity = Vector2.zero;
            _rigid.constraints = RigidbodyConstraints2D.FreezePositionY;
            _rigid.gravityScale = 0;
            _colider.isTrigger = true;
            isGrounded = true;
            ActiveDamage = true;

            transform.ActiveAllChilds();
            Invoke("DestroyMe", timeToDestroy);
        }
    }

    void DestroyMe() {
        this.Recycle();
    }
}
