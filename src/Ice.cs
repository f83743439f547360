/*
 * Drives an ice object's rigidbody along a scripted velocity: once startMoving is set and the
 * object is not grounded, Update writes CurrentVelocity into the rigidbody every frame.
 * ChangeVelocity starts a timed chain that switches to the normal velocity after 0.1 s and to the
 * quick velocity 0.2 s later, picking the left or right pair from MoveRight and flashing the trail
 * sprite. FixedUpdate calls Collision while not yet collided and within half a unit of one unit
 * above parentPos.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class Ice : MonoBehaviour {
    public SpriteRenderer SpriteTop;
    public SpriteRenderer SpriteBot;
    public SpriteRenderer SPriteTrail;

    public bool MoveRight = true;

    public GameObject IceBroken;
    Vector2 CurrentVelocity;

    public Vector2 NormalVelocity;
    public Vector2 QuickVelocity;
    public Vector2 NormalVelocityLeft;
    public Vector2 QuickVelocityLeft;
    Vector2 force;
    Rigidbody2D _rigid;
    BoxCollider2D collider;
    bool isGrounded;
    public Vector2 parentPos;
    public bool startMoving;
    bool changeForce;
    bool collided;
    void Awake() {
        _rigid = GetComponent<Rigidbody2D>();
        collider = GetComponent<BoxCollider2D>();
    }

    void Start() {
        // Both axes are scaled to 0.8 (2.4 / 3), and a negative x mirrors the object when it moves
        // left.
        transform.localScale = new Vector3(2.4f / 3f * (MoveRight ? 1 : -1), 2.4f / 3f, 1);
    }

    void Update() {
        if (isGrounded || !startMoving) return;
        _rigid.velocity = CurrentVelocity;
    }

    private void FixedUpdate() {
        if (!collided) {
            // Holds when y minus parentPos.y lies between 0.5 and 1.5; for example, y 3.2 with
            // parentPos.y 2 gives |0.2|, which triggers it.
            if (Mathf.Abs(transform.position.y - parentPos.y - 1) < 0.5f) {
                Collision();
            }
        }
    }

    public void ChangeVelocity() {
        Invoke("DoNormalVelocity", 0.1f);
    }

    void DoNormalVelocity() {
        CurrentVelocity = MoveRight ? NormalVelocity : NormalVelocityLeft;
        Invoke("DoQuickVelocity", 0.2f);
    }
    void DoQuickVelocity() {
        CurrentVelocity = MoveRight ? QuickVelocity : QuickVelocityLeft;

        // The fade enables the trail when it finishes at 0.1 s, and the colour tween disables it
        // at 0.2 s, so the trail shows for about 0.1 s.
        SPriteTrail.DOFade(1, 0.1f).OnComplete(() => SPriteTrail.enabled = true);
        SPriteTrail.DOColor(Color.white, 0.2f).OnComplete(() => SPriteTrail.enabled = false);
    }

    void SpawnBroken() {
        // The broken-ice prefab appears one unit to the right of and 1.25 units below this object.
        IceBroken.Spawn(new Vector3(transform.position.x + 1, transform.position.y - 1.25f, transform.position.z));
    }
}
