/*
 * Base for pooled pickups that pop out with a random sideways speed, spin while airborne and then
 * bob in place. dropMe sets the launch velocity and schedules DoAnimation two seconds later, while
 * Update turns imageTrans until a collision with ground, rock or a ground-mask layer sets
 * _isOnGround and zeroes the rotation. The two Init overloads set up either a material drop, which
 * launches, or a mini-mode target, which only schedules the bob. collectMe plays a sound, leaves
 * an effect behind, clears the flags and recycles the object.
 */
using DG.Tweening;
using UnityEngine;

public class DropItem : MonoBehaviour
{

    /// <summary>
    /// Null for mini-mode targets; set by Init(MaterialInfor), whose Id picks the sprite.
    /// </summary>
    public MaterialInfor _info;

    public bool isFalling;
    public bool isCollected;
    protected Rigidbody2D _rigidbody;   // The rigidbody attached to the character
    [SerializeField]
    protected Transform imageTrans;
    [SerializeField]
    protected GameObject CollectEFPrefab;
    [SerializeField]
    protected GameObject SpecailEF;
    public DropItemType Type;
    public MiniModeTargetItem MiniType;
    /// <summary>
    /// Gate for Update: once true the spin stops; cleared again by Reset.
    /// </summary>
    protected bool _isOnGround = false;
    /// <summary>
    /// Half-width of the random horizontal launch speed; the inspector slider allows values from 0
    /// to 20.
    /// </summary>
    [Range(0, 20)] [SerializeField]
    public float dropRange = 5;
    [Range(0, 20)] [SerializeField]
    public float dropHeight = 2;
    [SerializeField]
    protected float rotateSpeed = 3;
    /// <summary>
    /// Accumulated spin angle in degrees; it is not reset between drops, so a reused item resumes
    /// spinning from its last angle.
    /// </summary>
    float z = 0;

    private AudioSource _audioSource;
    [SerializeField]
    protected AudioClip AppearClip;
    [SerializeField]
    protected AudioClip CollectedClip;
    protected virtual void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _audioSource = GetComponent<AudioSource>();
    }

    protected virtual void Update()
    {
        if (_isOnGround)
        {
            return;
        }

        // Grows by 10 × rotateSpeed degrees per second; with the default rotateSpeed of 3 that is
        // 30 degrees per second.
        z += Time.deltaTime * 10 * rotateSpeed;
        if (imageTrans)
        {
            imageTrans.rotation = Quaternion.Euler(0, 0, z);
        }
    }

    public void Init(MaterialInfor newInfo)
    {
        _info = newInfo;

        // Type is set before the check below, so that check comes down to whether the item is
        // already collected.
        Type = DropItemType.MATERIAL;

        // Restores scale 1, which the mini-mode overload would have changed to 1.5 or 2 on this
        // pooled object.
        imageTrans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        imageTrans.GetComponent<SpriteRenderer>().sprite = Global.Instance.SpriteCache.GetDropItemIcon(_info.Id);
        if (!isCollected && Type != DropItemType.MINIMODE_ITEM)
        {
            dropMe();
        }
    }

    /// <summary>
    /// Sets up a mini-mode target: clears _info, picks sprite and scale by type and only schedules
    /// the bob; it does not call dropMe, so the item does not launch. A type the switch does not
    /// match keeps its previous sprite and scale.
    /// </summary>
    public void Init(MiniModeTargetItem type)
    {
        _info = null;

        Type = DropItemType.MINIMODE_ITEM;
        MiniType = type;
        switch (type)
        {
            case MiniModeTargetItem.TYPE1:
                imageTrans.GetComponent<SpriteRenderer>().sprite = _target1Sprite;
                imageTrans.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                break;
            case MiniModeTargetItem.TYPE2:
                imageTrans.GetComponent<SpriteRenderer>().sprite = _target2Sprite;
                imageTrans.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                break;
            case MiniModeTargetItem.TYPE3:
                imageTrans.GetComponent<SpriteRenderer>().sprite = _target3Sprite;
                imageTrans.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                break;
        }
        Invoke("DoAnimation", 2f);
    }

    [SerializeField]
    protected Sprite _target1Sprite;
    [SerializeField]
    protected Sprite _target2Sprite;
    [SerializeField]
    protected Sprite _target3Sprite;

    /// <summary>
    /// Relies on _rigidbody having been fetched in Awake.
    /// </summary>
    public virtual void dropMe()
    {
        isFalling = true;

        // Random horizontal force
        float dropForceX = UnityEngine.Random.Range(-dropRange, dropRange);

        _rigidbody.velocity = new Vector2(dropForceX, dropHeight);

        // After 2 seconds DoAnimation starts the bob whether or not the item has landed.
        Invoke(nameof(DoAnimation), 2f);
    }

    /// <summary>
    /// The base version recycles at once, with no fade delay as in the candy and coin versions.
    /// </summary>
    public virtual void collectMe()
    {
        PlayCollectedSound();

        //run effect at the position of the collected object
        var collectEf = GameObject.Instantiate(CollectEFPrefab);
        collectEf.transform.position = transform.position;
        collectEf.transform.parent = transform.parent;

        Reset();
        gameObject.Recycle();
    }

    private void Reset()
    {
        isCollected = false;
        _isOnGround = false;
    }

    protected virtual void DoRotationAnimation()
    {
        isFalling = false;
        if (imageTrans)
        {
            imageTrans.DORotateQuaternion(Quaternion.AngleAxis(360, Vector3.left), 0.8f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    protected virtual void DoAnimation()
    {   
        if (imageTrans)
        {
            // Kills earlier tweens on imageTrans first, so repeated scheduling from dropMe and
            // Init does not stack bob tweens.
            imageTrans.DOKill();
            // Moves to local Y 0.25 over 0.8 seconds and back, looping forever.
            imageTrans.DOLocalMoveY(0.25f, 0.8f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.gameObject.CompareTag(TagDefined.GROUND) || coll.gameObject.CompareTag(TagDefined.ROCK) || GameManager.Instance._groundMask.Contains(coll.gameObject.layer))
        {
            _isOnGround = true;
            isFalling = false;
            // Straightens the image that Update had been spinning.
            imageTrans.rotation = Quaternion.Euler(0, 0, 0);
        }
    }


    public void PlayAppearSound()
    {
        // Returns without sound when there is no AudioSource, sound effects are off in
        // SoundManager or no clip is assigned; PlayCollectedSound follows the same rule.
        if (_audioSource == null || !SoundManager.instance.SoundEffectEnable || AppearClip == null)
        {
            return;
        }

        _audioSource.Stop();

        _audioSource.PlayOneShot(AppearClip);
    }

    public void PlayCollectedSound()
    {
        if (_audioSource == null || !SoundManager.instance.SoundEffectEnable || CollectedClip == null)
        {
            return;
        }

        _audioSource.Stop();

        _audioSource.PlayOneShot(CollectedClip);
    }
}
