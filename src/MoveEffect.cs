/*
 * Base for pooled effects that slide horizontally. Init sets the direction, facing, position and
 * an optional speed, then allows movement; Update moves the local position by Speed units per
 * second, but only while the game state is Playing. When AutoDestroy is set, each enable schedules
 * a recycle after TimeToDestroy seconds, and disabling cancels it.
 */
using UnityEngine;

public class MoveEffect: MonoBehaviour
{        
    public float Speed = 2.0f;
    public bool AutoDestroy = true;
    public float TimeToDestroy = 2.0f;

    protected bool _goRight;
    protected bool _allowMoving;

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        if(AutoDestroy)
        {
            // Cancelling first leaves a single pending recycle when a pooled object is enabled
            // again.
            CancelInvoke("DestroyMe");
            Invoke("DestroyMe", TimeToDestroy);
        }
    }

    protected virtual void OnDisable()
    {
        CancelInvoke("DestroyMe");
    }

    protected virtual void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_allowMoving)
            return;

        Vector3 direction = _goRight ? Vector3.right : Vector3.left;

        transform.localPosition += direction * Time.deltaTime * Speed;
    }

    public virtual void Init(bool goRight, Vector3 position, float speed = -1.0f)
    {
        // The default of -1 keeps the current Speed; a value of 0 is accepted and leaves the
        // effect standing still.
        if (speed >= 0)
            Speed = speed;

        _goRight = goRight;
        // A negative x scale mirrors the sprite for leftward motion.
        transform.localScale = _goRight ? Vector3.one : new Vector3(-1f, 1f, 1);
        transform.position = position;

        _allowMoving = true;
    }

    public virtual void StopMoving()
    {
        _allowMoving = false;
    }

    protected virtual void DestroyMe()
    {
        this.Recycle();
    }
}
