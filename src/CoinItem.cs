/*
 * A pooled coin pickup on DropItem that also drives an Animator: enabling it launches the coin
 * unless already collected, and bonus coins are launched higher and show an effect. Landing on
 * ground, rock or a ground-mask layer stops the base spin and turns the animator on. Collecting
 * spawns an effect, waits for a 0.1 second fade tween, then re-enables the animator, clears the
 * collected flag and recycles the object.
 */
using DG.Tweening;
using UnityEngine;
public class CoinItem : DropItem
{
    public CoinType CoinType;
    /// <summary>
    /// Defaults to false here, while CandyItem's bonus flag defaults to true.
    /// </summary>
    public bool IsBonusCoin = false;
    private Animator _animator;

    protected override void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
    }

    protected void OnEnable()
    {
        if (IsBonusCoin)
        {
            // Set before dropMe so the launch uses an upward speed of 10 rather than the inspector
            // value.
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
        transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.1f)
            .OnComplete(() =>
            {
                Reset();

                gameObject.Recycle();
            });
    }

    /// <summary>
    /// Leaves _isOnGround untouched, unlike the base and candy versions of Reset.
    /// </summary>
    private void Reset()
    {
        isCollected = false;
        _animator.enabled = true;
    }

    protected override void OnCollisionEnter2D(Collision2D coll)
    {

        // These literals equal TagDefined.GROUND and TagDefined.ROCK, so renaming either tag means
        // changing both places.
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Rock" || GameManager.Instance._groundMask.Contains(coll.gameObject.layer))
        {
            _isOnGround = true;
            _animator.enabled = true;
            isFalling = false;
        }
    }
}
