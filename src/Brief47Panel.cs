/*
 * Builds the daily mission strip with one card per mission, scrolls to today's card when shown,
 * and shows claim buttons only for today's card once it is completed and unclaimed. A single glow
 * moves to the selected card. Progress arrives through the Brief47Update event. Claims go through
 * DataManager and PrefData, and the today record read in Init is shared by every handler.
 */
using Sydelio.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Brief47Panel : MonoBehaviour
{
    [SerializeField]
    private RectTransform bg;

    [SerializeField]
    private Sprite defaultTarget;

    [SerializeField]
    private Brief47Item briefPrefab;
    [SerializeField]
    private RectTransform container;
    [SerializeField]
    private RectTransform glow;

    [SerializeField]
    private ButtonBase btnClaim;
    [SerializeField]
    private ButtonBase btnClaimx2;
    [SerializeField]
    private TextMeshProUGUI txtEndEvent;

    private Event47Data eventData;
    private ScrollRect scroll;

    private List<Brief47Item> lsBrief;
    [SerializeField]
    private int index;
    private Brief47Simple today;
    private void Awake()
    {
        // The owning event screen's data must already be set when this Awake runs.
        eventData = Menu.Instance.EventPanel.event47.event47Data;
        scroll = GetComponent<ScrollRect>();
        scroll.content.pivot = new Vector2(0, 0.5f);
        lsBrief = new List<Brief47Item>();
        Init();

        EventDispatcher.AddListener(EventDefine.Brief47Update, UpdateMission);

        var open = DataManager.instance.ServerSetting.Event47.OpenTime.ToDateTime();
        var end = DataManager.instance.ServerSetting.Event47.EndTime.ToDateTime();
        txtEndEvent.text = string.Format("Start in : <size=110%><color=green>{0}/{1}</color></size>" +
            "  End in : <size=110%><color=green>{2}/{3}</color></size>", open.Day, open.Month, end.Day, end.Month);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventDefine.Brief47Update, UpdateMission);
    }

    private void OnEnable()
    {
        StartCoroutine(FocusToday());
    }
    private void OnDisable()
    {
        // Restores the bottom inset used while the claim buttons show; EnableClaimToday changes it
        // only while the panel is active in the hierarchy.
        bg.offsetMin = new Vector2(bg.offsetMin.x, 20);
    }
    IEnumerator FocusToday()
    {
        // Waiting one frame lets the layout group size and place the spawned cards before their
        // widths are read.
        yield return null;
        // loginDays counts from 1, so day 1 maps to index 0; the clamp keeps focus on the last
        // card past the mission count, e.g. 9 days with 7 missions gives index 6.
        index = DataManager.instance.loginDays - 1;
        index = Mathf.Clamp(index, 0, lsBrief.Count - 1);
        Debug.Log(index);
        FocusItem(lsBrief[index]);
    }

    public void Init()
    {
        today = DataManager.instance.GetBrief47Today();
        foreach (var item in eventData.briefMissions)
        {
            var obj = briefPrefab.Spawn(container);
            obj.transform.localScale = Vector3.one;
            var brief = obj.GetComponent<Brief47Item>();

            // Only today's mission gets the stored count; the others start with an empty bar.
            var currentAm = item.id == DataManager.instance.GetBrief47Today().id ?
               today.current : 0;

            brief.Init(item, currentAm, delegate
            {
                SetGlow(obj.rectTransform());
                EnableClaimToday(obj.data, today);
            });

            // Groups 3 and 10 use an enemy icon named from detail, group 12 a sword sprite at
            // double scale with detail read by int.Parse, which throws on non-numeric text; others
            // use the default sprite.
            if (item.group == 3 || item.group == 10)
            {
                brief.SetImg(Global.Instance.SpriteCache.GetEnemyIcon("e" + item.detail));
            }
            else if (item.group == 12)
            {
                brief.SetImg(Global.Instance.SpriteCache.GetSwordSprite(int.Parse(item.detail), 1), 2);
            }
            else
            {
                brief.SetImg(defaultTarget);
            }

            lsBrief.Add(obj);
        }
    }

    private void UpdateMission(object obj)
    {
        // The payload must be a boxed int mission id; ids with no card are ignored, and the
        // matching card is redrawn from the shared today count.
        var id = (int)obj;
        var brief = lsBrief.Find((x) => x.data.id == id);
        if (brief == null)
        {
            return;
        }
        brief.UpdateProgress(today.current, brief.data.targetAmount);
    }
    private void FocusItem(Brief47Item item)
    {
        int idx = lsBrief.IndexOf(item);
        float position;
        // Card centre along the content: half a card past idx whole cards plus idx+1 spacings.
        // Width 300, spacing 20, idx 2 gives 750 + 60 = 810; a 600-wide viewport then gives 510,
        // centring the card.
        position = ((idx + 0.5f) * item.rectTransform().sizeDelta.x) +
         ((idx + 1) * scroll.content.GetComponent<HorizontalLayoutGroup>().spacing);
        position = position - (scroll.viewport.rect.size.x / 2);
        // The offset is capped where the content's right edge meets the viewport's, then floored
        // at 0 for cards near the start.
        float max = scroll.content.rect.size.x - scroll.viewport.rect.size.x;
        if (position > max)
        {
            position = max;
        }
        position = Mathf.Clamp(position, 0, scroll.content.rectTransform().sizeDelta.x);
        scroll.content.DOAnchorPos(new Vector2(-position, 0), 1);
        SetGlow(item.rectTransform());
        EnableClaimToday(item.data, today);
    }

    private void EnableClaimToday(Brief47Infor data, Brief47Simple today)
    {
        // Each claim handler returns early once today's record is marked claimed.
        if (data.id == today.id && today.completed && !today.claimed)
        {
            SetEnableBtn(true);

            btnClaimx2.onClick.RemoveAllListeners();
            btnClaim.onClick.RemoveAllListeners();
            btnClaimx2.onClick.AddListener(() =>
            {
                if (today.claimed)
                {
                    return;
                }
                StartCoroutine(getRewardx2(data));
                SetEnableBtn(false);
            });

            btnClaim.onClick.AddListener(() =>
            {
                if (today.claimed)
                {
                    return;
                }
                NotificationText.Instance.Show(string.Format("你有 {0} {1} 和 {2} {3}",
                    data.rewardAmount, "<sprite=\"text_icon\" name=\"coin\"/>",
                    data.rewardFlag, "<sprite=\"text_icon\" name=\"flag\">"), NotificationText.NoticeType.Info);

                DataManager.instance.ClaimBrief47Today();
                DataManager.instance.SaveBrief47Today();
                PrefData.UpdateCoin(data.rewardAmount);
                PrefData.UpdateFlag(data.rewardFlag);
                SetEnableBtn(false);

            });
            // The bottom inset is 20 while the buttons show and 185 while they are hidden.
            if (gameObject.activeInHierarchy)
            {
                bg.offsetMin = new Vector2(bg.offsetMin.x, 20);
            }
        }
        else
        {
            SetEnableBtn(false);
            if (gameObject.activeInHierarchy)
            {
                bg.offsetMin = new Vector2(bg.offsetMin.x, 185);
            }
        }
    }
    private void SetEnableBtn(bool state)
    {
        btnClaim.interactable = state;
        btnClaim.gameObject.SetActive(state);
        btnClaimx2.interactable = state;
        btnClaimx2.gameObject.SetActive(state);
    }

    /// <summary>
    /// Grants the reward, records and saves the claim, waits half a second, then grants coins and
    /// flags again with a second notice.
    /// </summary>
    IEnumerator getRewardx2(Brief47Infor data)
    {
        NotificationText.Instance.Show(string.Format("你得到 {0} {1} 和 {2} {3}",
            data.rewardAmount, "<sprite=\"text_icon\" name=\"coin\"/>",
            data.rewardFlag, "<sprite=\"text_icon\" name=\"flag\">"), NotificationText.NoticeType.Error);
        DataManager.instance.ClaimBrief47Today();
        DataManager.instance.SaveBrief47Today();
        PrefData.UpdateCoin(data.rewardAmount);
        PrefData.UpdateFlag(data.rewardFlag);
        yield return Yielder.Get(0.5f);
        NotificationText.Instance.Show(string.Format("你得到 {0} {1} 和 {2} {3}",
            data.rewardAmount, "<sprite=\"text_icon\" name=\"coin\"/>",
            data.rewardFlag, "<sprite=\"text_icon\" name=\"flag\">"), NotificationText.NoticeType.Error);
        PrefData.UpdateCoin(data.rewardAmount);
        PrefData.UpdateFlag(data.rewardFlag);
    }

    private void SetGlow(RectTransform item)
    {
        // As the card's first child the glow draws behind the card's content, stretched to the
        // card's size plus 40 units each side and 35 above and below.
        glow.transform.SetParent(item);
        glow.transform.localScale = Vector3.one;
        glow.anchoredPosition = Vector3.zero;

        glow.SetAsFirstSibling();
        glow.anchorMin = Vector2.zero;
        glow.anchorMax = Vector2.one;
        glow.offsetMin = new Vector2(-40, -35);
        glow.offsetMax = new Vector2(40, 35);
    }
}
