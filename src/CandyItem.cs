/*
 * A pooled candy pickup built on DropItem: when enabled it launches itself unless already
 * collected, and bonus candy is launched higher and shows its special effect. Collecting spawns an
 * effect, waits for a short fade tween, then clears its flags and recycles the object. Landing on
 * ground, rock or a ground-mask layer sets _isOnGround, which stops the spin in the base Update.
 */
using DG.Tweening;
using UnityEngine;

public class CandyItem : DropItem
{
    public CandyType CandyType;
    public bool IsBonusCandy = true;
    /// <summary>
    /// Replaces the base Awake without calling it, so only the rigidbody is fetched here.
    /// </summary>
    protected override void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    protected void OnEnable()
    {
        // Set before dropMe so the launch uses an upward speed of 10 instead of the inspector
        // value, whose default is 2.
        if (IsBonusCandy)
        {
            dropHeight = 10f;
            SpecailEF.SetActive(true);
        }

        if (!isCollected)
        {
            dropMe();
        }
    }

    public override void collectMe()
    {
        PlayCollectedSound();

        //run effect at the position of the collected object
        var collectEf = GameObject.Instantiate(CollectEFPrefab);
        collectEf.transform.position = transform.position;
        collectEf.transform.parent = transform.parent;
        // Reset and Recycle run only when this 0.1 second tween completes, so the object stays
        // active that long after collection.
        transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.1f)
            .OnComplete(() =>
            {
                Reset();

                gameObject.Recycle();
            });
    }

    /// <summary>
    /// Private, so it is a separate method from DropItem's own private Reset and is only reached
    /// from this class.
    /// </summary>
    private void Reset()
    {
        isCollected = false;
        _isOnGround = false;
    }

    /// <summary>
    /// Unlike the base handler, this one leaves the imageTrans rotation as it was when the candy
    /// lands.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.gameObject.tag == TagDefined.GROUND || coll.gameObject.tag == TagDefined.ROCK || GameManager.Instance._groundMask.Contains(coll.gameObject.layer))
        {
            _isOnGround = true;
            isFalling = false;
        }
    }
}
