/*
 * Shows the daily reward list and its single and double claim buttons. UpdateData spawns one
 * DailyRewardItem per entry in rewardData the first time and reuses those slots afterwards,
 * passing the saved count and check-in date with today set to count + 1. The claimable slot
 * registers its handler through AssignClaimEvent. A claim button runs that handler once, or twice
 * with isOpen2Times set so the slot saves its check-in only after the second grant.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System;

public class DailyRewardPanel : MonoFrame
{
    public int CheckedDay = 0;

    [Header("Reward Data")]
    [SerializeField]
    private DailyRewardData rewardData;

    [Header("Reward UIs")]
    [SerializeField]
    private RectTransform listContent;

    [SerializeField]
    private Transform selectedBorder;

    [Header("Reward Prefab")]
    [SerializeField]
    private GameObject rewardPrefab;

    [Header("Reward Sprites")]
    [SerializeField]
    private Sprite coinSprite;

    [SerializeField]
    private Sprite gemSprite;

    [SerializeField]
    private Sprite oakChestSprite;

    [SerializeField]
    private Sprite ironChestSprite;

    [SerializeField]
    private Sprite mapleChestSprite;

    [SerializeField]
    private Sprite specialChestSprite;

    [SerializeField]
    private Sprite spellSprite;

    [Header("Button")]
    [SerializeField]
    private ButtonBase btnClaim;

    [Header("Button")]
    [SerializeField]
    private ButtonBase btnClaimx2;

    private DailyRewardItem[] rewardItems;

    private UnityAction onClaim;

    /// <summary>
    /// Read by DailyRewardItem.GetReward; true only while getRewardx2 is running.
    /// </summary>
    public bool isOpen2Times;
    /// <summary>
    /// Set by the chest panel's close event, so the double claim can wait for the first chest popup
    /// to be closed.
    /// </summary>
    private bool showSecondReward;
    private bool isOpenChest;

    private bool claimable;

    public override void Show(object arrayData = null, bool animate = true)
    {
        base.Show(arrayData, animate);
        // Cleared before UpdateData so that only a slot that is claimable now, by pressing its own
        // button during Init, can set the handler again.
        onClaim = null;
        UpdateData();
    }

    private void Awake()
    {
        btnClaim.onClick.AddListener(() =>
        {
            if (onClaim != null)
            {
                onClaim.Invoke();
                if (claimable)
                {
                    btnClaim.gameObject.SetActive(false);
                    btnClaimx2.gameObject.SetActive(false);
                }
                // Cleared after one use, so more taps do nothing until a slot assigns a handler
                // again.
                onClaim = null;
            }
        });
        btnClaimx2.onClick.AddListener(() =>
        {
            if (onClaim != null)
            {
                if (claimable)
                {
                    StartCoroutine(getRewardx2());
                }
            }
        });

        // This listener is only ever added, in Awake.
        EventDispatcher.AddListener(EventKey.OnClosedOpenChestPanel, () =>
        {
            showSecondReward = true;
        });
    }

    public void AssignClaimEvent(UnityAction claim, bool ischest, bool isClaimable)
    {
        onClaim = claim;
        isOpenChest = ischest;
        claimable = isClaimable;
    }

    /// <summary>
    /// Runs the claim handler twice. For a chest it waits until the chest panel closes; otherwise
    /// it waits 1 s. It resets showSecondReward so the next double claim waits again.
    /// </summary>
    IEnumerator getRewardx2()
    {
        btnClaim.gameObject.SetActive(false);
        btnClaimx2.gameObject.SetActive(false);
        isOpen2Times = true;
        onClaim.Invoke();
        if(isOpenChest)
            yield return new WaitUntil(() => showSecondReward);
        else
            yield return Yielder.Get(1f);
        showSecondReward = false;
        onClaim.Invoke();
        onClaim = null;
        isOpen2Times = false;
    }

    /// <summary>
    /// Both claim buttons are shown only if at least one slot has claimable set.
    /// </summary>
    public void SetActiveBtnClaim()
    {
        var active = Array.Exists(rewardItems, x => {
            var c = true;
            return x.claimable == c; });
        btnClaim.gameObject.SetActive(active);
        btnClaimx2.gameObject.SetActive(active);
    }

    /// <summary>
    /// All three spell types share one sprite; unlisted types return null.
    /// </summary>
    public Sprite GetRewardSprite(RewardType type)
    {
        switch (type)
        {
            case RewardType.Chest1: return oakChestSprite;
            case RewardType.Chest2: return mapleChestSprite;
            case RewardType.Chest3: return ironChestSprite;
            case RewardType.Chest4: return specialChestSprite;
            case RewardType.Coin: return coinSprite;
            case RewardType.Diamond: return gemSprite;
            case RewardType.CSpells: return spellSprite;
            case RewardType.WSpells: return spellSprite;
            case RewardType.PSpells: return spellSprite;

        }
        return null;
    }

    [ContextMenu("Reset daily")]
    void ResetDaily()
    {
        // Only the count is reset; the saved check-in date is left unchanged.
        PrefData.DailyRewardChecked = 0;
    }

    private void PlaceSelectedBorder(Transform currentDay)
    {
        selectedBorder.gameObject.SetActive(true);
        selectedBorder.SetParent(currentDay);
        // Made the first child so it is drawn behind the slot's own content.
        selectedBorder.SetAsFirstSibling();
        selectedBorder.transform.localScale = Vector3.one;
        selectedBorder.localPosition = Vector3.zero;
    }

    public void UpdateData()
    {
        var day = PrefData.DailyRewardChecked;
        var date = PrefData.DailyRewardCheckinDate;
        // Spawns the slots only once. Later calls reuse them by index, which relies on rewardItems
        // matching lsDailyReward in count and order.
        if (rewardItems == null || rewardItems.Length == 0)
        {
            listContent.ClearChilds();

            for (int i = 0; i < rewardData.lsDailyReward.Count; i++)
            {
                var item = rewardPrefab.Spawn(listContent);
                item.transform.localScale = Vector3.one;
                var rItem = item.GetComponent<DailyRewardItem>();
                rItem.Init(rewardData.lsDailyReward[i], day + 1, day, date);
                if (rItem.IsCurrentDay)
                {
                    PlaceSelectedBorder(rItem.transform);
                }
            }
            // Collected from the hierarchy after spawning, so the order follows the children of
            // listContent.
            rewardItems = listContent.GetComponentsInChildren<DailyRewardItem>();
        }
        else
        {
            for (int i = 0; i < rewardItems.Length; i++)
            {
                rewardItems[i].Init(rewardData.lsDailyReward[i], day + 1, day, date);
                if (rewardItems[i].IsCurrentDay)
                {
                    PlaceSelectedBorder(rewardItems[i].transform);
                }
            }
        }
        SetActiveBtnClaim();
    }
}
