/*
 * A bonus box that the hero walks into. Entering the trigger pops open a dialog, and on the first
 * entry the reward is rolled from the hero's HP percentage. Leaving the trigger shrinks the dialog
 * away. Clicking the claim button spawns a reward egg of the rolled type, logs the rewarded ad,
 * hides the box, and plays a blink effect before the object is recycled after 0.2 seconds.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;


public class AdsDialog : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation _animation;
    [SerializeField] private GameObject _rewardPrefab;
    [SerializeField] private GameObject _dialogObject;
    [SerializeField] private GameObject _blinkEffect;

    [SerializeField] private SpriteRenderer _sprReward;
    [SerializeField] private TMPro.TextMeshPro _detailReward;

    [SerializeField] private GameObject _btnClaim, _showReward, _hideReward;

    private Collider2D _collider;

    [SerializeField] private int _rewardCoin;
    [SerializeField] private int _rewardWoodenBox;
    [SerializeField] private int _rewardIronBox;
    [SerializeField] private int _coinValue;
    [SerializeField] private Sprite _imgCoin, _imgChest1, _imgChest2, _imgHPPotion;

    [SerializeField] private IngameRewardType _rewardType;

    [Space]
    public RewardSetting RewardSetting;

    /// <summary>
    /// The setting where coin maybe appear
    /// </summary>
    [SerializeField] private int _coinMinValue, _coinMaxValue;
    
    /// <summary>
    /// UpdateReward sets this, so re-entering the trigger shows the same reward instead of rolling
    /// a new one.
    /// </summary>
    private bool _updatedReward;

    // Use this for initialization
    void Awake()
    {
        // Falls back to the first SkeletonAnimation among the children when none was assigned.
        if (!_animation) _animation = transform.GetComponentInChildren<SkeletonAnimation>();

        if (_animation)
        {
            _animation.loop = true;
            _animation.AnimationName = "Idle_Box";
            _animation.gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        // Update tests clicks against this collider, so _btnClaim must carry a BoxCollider2D.
        _collider = _btnClaim.GetComponent<BoxCollider2D>();

        //Fx
        _blinkEffect.SetActive(false);
    }

    void Start()
    {
        _dialogObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        // The world point is cast to Vector2, which drops depth before the overlap test.
        Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (_collider.OverlapPoint(touchPoint))
        {
            OnClickClaimReward();
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        _dialogObject.SetActive(true);
        if (!_updatedReward)
        {
            UpdateReward();
        }
        _showReward.SetActive(true);
        _hideReward.SetActive(false);
        // Scale starts at zero so the OutBack tween, with overshoot 3, pops the dialog open.
        _dialogObject.transform.DOKill();
        _dialogObject.transform.localScale = Vector3.zero;
        _dialogObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack, 3);
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        // The dialog is deactivated only after the shrink tween finishes.
        _dialogObject.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _dialogObject.SetActive(false);
        });
    }

    /// <summary>
    /// Coins spawn _rewardPrefab with RewardSetting, and chests come from the prefab cache under
    /// the parent. Any other type spawns nothing.
    /// </summary>
    void ShowRewardResult()
    {
        Utilities.Log("Show Egg");
        EffectManager.Instance.ShowAppearEffect(transform.position);

        switch (_rewardType)
        {
            case IngameRewardType.Coin:
                var g = _rewardPrefab.Spawn(GameManager.Instance.DropItemsTran, transform.position);
                g.GetComponent<AdsEgg>().Show(RewardSetting);
                g.GetComponent<AdsEgg>().CoinValue = _coinValue;
                break;
            case IngameRewardType.WoodenBox:
                Global.Instance.PrefabCache.WoodChest.Spawn(transform.parent, transform.position);
                break;
            case IngameRewardType.IronBox:
                Global.Instance.PrefabCache.IronChest.Spawn(transform.parent, transform.position);
                break;
        }
    }

    /// <summary>
    /// Always spawns _rewardPrefab under the drop-items transform. The AdsEgg receives the type
    /// and, for coins, the rolled amount.
    /// </summary>
    void MakeReward()
    {
        var g = _rewardPrefab.Spawn(GameManager.Instance.DropItemsTran, transform.position);
        if (_rewardType == IngameRewardType.Coin)
        {
            g.GetComponent<AdsEgg>().Show(IngameRewardType.Coin);
            g.GetComponent<AdsEgg>().CoinValue = _coinValue;
        }
        else
        {
            g.GetComponent<AdsEgg>().Show(_rewardType);
        }
    }

    /// <summary>
    /// At 20% HP or below, the reward is always a potion. Between 20% and 50%, a roll of 0–49 gives
    /// a potion, 50–74 gives coins and 75–99 gives a chest. Above 50%, 0–49 gives coins and
    /// anything else gives a chest. A chest is wooden when Random.Range(0, 3) returns 0, otherwise
    /// iron. For example, 35% HP with a roll of 60 gives coins.
    /// </summary>
    void UpdateReward()
    {
        _updatedReward = true;
        float currentHpPercent = PlayerController.Instance.GetHPPercent();
        int random = Random.Range(0, 100);
        if (currentHpPercent <= 20f)
        {
            _sprReward.sprite = _imgHPPotion;
            _rewardType = IngameRewardType.HPPotion;
            _sprReward.transform.localScale = new Vector3(1, 1, 1);
            // Potions show no amount, so the text is hidden.
            _detailReward.enabled = false;
        }
        else if (currentHpPercent <= 50f)
        {
            if (random < 50)
            {
                _sprReward.sprite = _imgHPPotion;
                _rewardType = IngameRewardType.HPPotion;
                _sprReward.transform.localScale = new Vector3(1, 1, 1);
                _detailReward.enabled = false;
            }
            else if (random < 75)
            {
                _rewardType = IngameRewardType.Coin;
                _coinValue = GetCoinValue();
                _sprReward.sprite = _imgCoin;
                _sprReward.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                _detailReward.text = _coinValue.ToString();
                _detailReward.enabled = true;
            }
            else
            {
                _rewardType = Random.Range(0, 3) == 0 ? IngameRewardType.WoodenBox : IngameRewardType.IronBox;
                _sprReward.sprite = _rewardType == IngameRewardType.WoodenBox ? _imgChest1 : _imgChest2;
                _sprReward.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                _detailReward.text = _rewardType == IngameRewardType.WoodenBox ? "木宝箱" : "铁宝箱";
                _detailReward.enabled = true;
            }
        }
        else
        {
            if (random < 50)
            {
                _rewardType = IngameRewardType.Coin;
                _coinValue = GetCoinValue();
                _sprReward.sprite = _imgCoin;
                _sprReward.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                _detailReward.text = _coinValue.ToString();
                _detailReward.enabled = true;
            }
            else
            {
                _rewardType = Random.Range(0, 3) == 0 ? IngameRewardType.WoodenBox : IngameRewardType.IronBox;
                _sprReward.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                _sprReward.sprite = _rewardType == IngameRewardType.WoodenBox ? _imgChest1 : _imgChest2;
                _detailReward.text = _rewardType == IngameRewardType.WoodenBox ? "木宝箱" : "铁宝箱";
                _detailReward.enabled = true;
            }
        }
    }

    /// <summary>
    /// Maps a 0–99 roll to an amount: 0–19 gives 100, 20–59 gives 120, 60–89 gives 150 and 90–99
    /// gives 200. For example, a roll of 75 fails the first three tests and returns 150.
    /// </summary>
    int GetCoinValue()
    {
        int random = Random.Range(0, 100);
        if (random < 20)
        {
            return 100;
        }
        else if (random < 60)
        {
            return 120;
        }
        else if (random >= 90)
        {
            return 200;
        }
        else
        {
            return 150;
        }
    }

    void OnClickClaimReward()
    {
        EffectManager.Instance.ShowAppearEffect(transform.position);
        MakeReward();
        StartCoroutine(DestroyMe());
        Tracking.LogRewardAds(Tracking.AdsType.BonusIngame, true);
    }

    /// <summary>
    /// Hides the box mesh and dialog at once so the blink effect plays alone, then calls Recycle on
    /// the object after 0.2 seconds.
    /// </summary>
    IEnumerator DestroyMe()
    {
        _animation.gameObject.GetComponent<MeshRenderer>().enabled = false;
        _dialogObject.SetActive(false);
        _blinkEffect.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        _updatedReward = false;
        _animation.gameObject.GetComponent<MeshRenderer>().enabled = true;
        _blinkEffect.SetActive(false);
        gameObject.Recycle();
    }

    /// <summary>
    /// Picks a whole number between the bounds, inclusive, and multiplies it by ten, so bounds 5
    /// and 8 give 50, 60, 70 or 80. When min is not below max, it returns _coinMaxValue as is.
    /// </summary>
    public int CoinValue()
    {
        if (_coinMinValue < _coinMaxValue)
        {
            return UnityEngine.Random.Range(_coinMinValue, _coinMaxValue + 1) * 10;
        }

        return _coinMaxValue;
    }
}
