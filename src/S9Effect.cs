/*
 * A pooled projectile that flies horizontally after Init and then becomes a pulling effect. Update
 * moves it at Speed while the game is Playing until it has travelled TileRangeToPull times 1.28
 * units from its starting x. DoPulling then hides the sprite, shows BlackHole, enables the pulling
 * collider after 0.5 s and recycles the object at 1.5 s. Start plays a scale tween from 0.8 to 1
 * and then to 2.5.
 */
using DG.Tweening;
using UnityEngine;

public class S9Effect : MonoBehaviour {
    public WeaponInfor SwordInfo;
    public SwordEffectType type;

    bool moving;

    public bool GoRight;
    [SerializeField] Collider2D _collider;
    [SerializeField] Collider2D _pullingCollider;

    Vector3 _startPosition;

    bool _isPulling;

    bool playerPullable;

    [SerializeField] bool isFaceground;
    public float TileRangeToPull = 2;
    public float Speed = 2;

    public GameObject BlackHole;
    void Start() {
        _pullingCollider.enabled = false;
        transform.localScale = new Vector3(0.8f, 0.8f, 1);
        transform.DOScale(1f, 0.2f).OnComplete(() => transform.DOScale(2.5f, 0.2f).SetEase(Ease.InOutSine));
    }

    void Update() {
        if (!moving || GameManager.Instance.gameState != GameState.Playing) return;
        // Distance is counted in tiles of 1.28 units, so the default of 2 tiles ends the flight
        // after 2.56 units.
        if (Mathf.Abs(transform.position.x - _startPosition.x) >= TileRangeToPull * 1.28f && moving) {
            DoPulling();
            moving = false;
            return;
        }
        Vector3 direction = GoRight ? Vector3.right : Vector3.left;
        transform.localPosition += direction * Time.deltaTime * Speed;
    }

    /// <summary>
    /// Resets the sprite, BlackHole and collider state so a recycled instance starts as a fresh
    /// projectile; the parent changes only when one is given.
    /// </summary>
    public void Init(Vector3 pos, float distance = 2, Transform parent = null, bool startRight = true, bool playerPullable = false) {
        transform.position = pos;
        TileRangeToPull = distance;
        // Stored as a world position because Update compares the world x, even though it moves the
        // local position.
        _startPosition = pos;

        if (parent != null) {
            transform.parent = parent;
        }

        GoRight = startRight;

        this.playerPullable = playerPullable;

        GetComponent<SpriteRenderer>().enabled = true;
        BlackHole.SetActive(false);
        _pullingCollider.enabled = false;
        _isPulling = false;

        DoFly();
    }

    void DoFly() {
        moving = true;
    }

    void DoPulling() {
        BlackHole.SetActive(true);
        GetComponent<SpriteRenderer>().enabled = false;
        // Undoes the scale set by the Start tween.
        transform.localScale = new Vector3(1, 1, 1);
        _isPulling = true;
        Invoke("ActivePullingCollider", 0.5f);
        Invoke("DestroyMe", 1.5f);
    }

    void ActivePullingCollider() {
        _pullingCollider.enabled = true;
    }

    void DestroyMe() {
        this.Recycle();
    }
}
