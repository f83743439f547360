/*
 * Thrown seed that flies in an arc, stops when it touches the Ground layer, turns into a summoned
 * Enemy9 and returns itself to the pool. Enemy8 sets Left, EnemyParent and Turn right after
 * spawning it.
 */
using UnityEngine;
using Spine;

public class SummonSeedController : MonoBehaviour
{
    private Rigidbody2D _rigid;

    public Enemy8 EnemyParent;
    public EnemyWaveSpawner Spawner;

    public GameObject Enemy9;
    public bool Left = true;
    public int Turn = 1;

    void Awake()
    {
        _rigid = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        // A left throw uses x in [-5, -2] with y 4; a right throw uses x in [2, 5] with y 5.
        _rigid.velocity = !Left ? new Vector2(Random.Range(2f, 5f), 5f) : new Vector2(Random.Range(-5f, -2f), 4f);
    }

    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Ground")) return;

        _rigid.velocity = Vector2.zero;
        _rigid.constraints = RigidbodyConstraints2D.FreezeAll;

        Grow();
    }

    void Grow()
    {
        var posSpawner = new Vector3(transform.position.x, transform.position.y + 0.3f, 0);

        var enemySummoned = Enemy9.Spawn(posSpawner);
        var compGrow = enemySummoned.GetComponent<Enemy9>();

        compGrow.IsSummoned = true;

        // With a wave spawner set, EnemyParent and Turn are not passed on, so this enemy's death
        // lowers no countSeed.
        if (Spawner)
        {
            compGrow.SpawnerOwner = Spawner;
            enemySummoned.transform.parent = transform.parent;
        }
        else
        {
            compGrow.EnemyParent = EnemyParent;
            compGrow.Turn = Turn;

            if (EnemyParent)
            {
                enemySummoned.transform.parent = EnemyParent.transform.parent;
            }
        }

        gameObject.Recycle();
    }
}
