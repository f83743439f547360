/*
 * A dropped reward chest launched upward at 6 units per second. With RewardType None, it opens
 * when it touches the ground; with any other type, it needs _stack sword hits to open. Either way,
 * it drops loot from RewardSetting through DropItemSystem and recycles itself.
 */
using UnityEngine;

public class AdsRewardDetail : MonoBehaviour
{
    [HideInInspector]
    public RewardSetting RewardSetting;
    public IngameRewardType RewardType;
    /// <summary>
    /// Hits remaining before the chest opens; it is serialized, so the inspector can change the
    /// default.
    /// </summary>
    [SerializeField] int _stack = 3;
    int _initialStack;

    void Awake()
    {
        _initialStack = _stack;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void ShowGiftReward(IngameRewardType rewardType, RewardSetting rewardSetting)
    {
        RewardSetting = rewardSetting;
        RewardType = rewardType;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
    }

    public void Show(RewardSetting rewardSetting)
    {
        RewardSetting = rewardSetting;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
    }

    //Unity event
    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (RewardType == IngameRewardType.None)
        {
            if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                EffectManager.Instance.ShowAppearEffect(transform.position);
                DropItemSystem.Instance.DropRewards(transform.position, RewardSetting);
                gameObject.Recycle();
            }
        }
        else
        {
            if (coll.gameObject.layer == LayerMask.NameToLayer("Sword") ||
                coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill"))
            {
                TriggerSword();
            }
        }
    }

    /// <summary>
    /// Each sword or skill hit lowers _stack and plays hit effects, with the blood facing the way
    /// the player's scale points. Only the hit that brings _stack to exactly zero shakes the camera
    /// and drops the loot, which takes three hits with the default.
    /// </summary>
    void TriggerSword()
    {
        _stack -= 1;
        EffectManager.Instance.ShowHitEffect(transform.position);
        EffectManager.Instance.ShowHitBloodEffect(
            transform.position,
            new Vector3(PlayerController.Instance.transform.localScale.x > 0f ? 1f : -1f, 1, 1)
        );
        if (_stack == 0)
        {
            GameManager.Instance.ShakeCamera(0);
            EffectManager.Instance.ShowAppearEffect(transform.position);
            DropItemSystem.Instance.DropRewards(transform.position, RewardSetting);
            _stack = _initialStack;
            gameObject.Recycle();
        }
        else
        {
            Debug.Log("Hit Chest");
        }
    }
}
