/*
 * Drives the horizontal zone map. Every half second it finds the zone nearest this object and
 * shows or hides the back and next buttons. Those buttons tween the content to the first level of
 * the neighbouring zone. TargetLevel lets other code open a level button by enemy ID.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollMapController :Singleton<ScrollMapController>
{
    [SerializeField] RectTransform[] zones;
    [SerializeField] ButtonBase btnBack;
    [SerializeField] ButtonBase btnNext;
    private ScrollRect scroll;
    float rateRun = 0;
    float rateUpdateChangeZone = 0.5f;
    
    void Awake()
    {
        scroll = GetComponentInChildren<ScrollRect>();
        btnNext.onClick.AddListener(() => OnChangeZone(true));
        btnBack.onClick.AddListener(() => OnChangeZone(false));
    }

    void Update()
    {
        rateRun += Time.deltaTime;
        if (rateRun >= rateUpdateChangeZone)
        {
            rateRun = 0;
             OnUpdateZone();
        }
       
    }

    void OnChangeZone(bool isNext)
    {
        var indexZone = OnUpdateZone();
        // Keeps the target in range by relying on OnUpdateZone, which hides back on zone 1 and
        // next on the last zone.
        var target = !isNext ? indexZone - 1 : indexZone + 1;
    
        MoveToLevel(Menu.Instance.MapSelection.GetMapNormalItem(target, 1).transform, target);
    }
    
    int OnUpdateZone()
    {
        RectTransform closest = zones.OrderBy(x => Vector2.Distance(x.transform.position, transform.position)).First();
        // The index is 1-based: with three zones and zones[1] nearest, this returns 2 and both
        // buttons show.
        var indexZone = Array.IndexOf(zones, closest) + 1;
        indexZone = Mathf.Clamp(indexZone, 1, zones.Length);
            
        btnBack.gameObject.SetActive(indexZone > 1);
        btnNext.gameObject.SetActive(indexZone < zones.Length);

        return indexZone;
    }

    /// <summary>
    /// Returns null when no item matches the ID, false when the item is locked, and true after
    /// triggering its click.
    /// </summary>
    public bool? TargetLevel(int enemyID)
    {
        StoryMapItem storyMapItem = Menu.Instance.MapSelection.GetStoryMapItem(enemyID);
        if (storyMapItem == null) return null;
        if (!storyMapItem.Unlocked){
            return false;
        };
        storyMapItem.OnClicked();
        return true;
        
        
    }

    public void MoveToLevel(Transform target,int indexZone)
    {
        //subtract lost width
        float lostWidth = 0;
        float scrollWidth = 0;
        // Widths are summed as negatives. With zones 1000, 1200 and 900 wide and indexZone 2,
        // lostWidth is -1000 and scrollWidth is -3100.
        for (int i = 0; i < zones.Count(); ++i)
        {
            if (i < indexZone - 1)
            {
                lostWidth -= zones[i].sizeDelta.x;
            }
            scrollWidth -= zones[i].sizeDelta.x;
        }
        
        //move scrollrect to specify item
        Vector2 to = new Vector2(lostWidth - target.rectTransform().anchoredPosition.x + 100, scroll.content.anchoredPosition.y);
        // With the target at anchored x 300, to.x = -1000 - 300 + 100 = -1200.
        scroll.content.DOAnchorPos(to, 1.5f).OnUpdate(() =>
        {
            Vector2 pos = scroll.content.anchoredPosition;
            // The tween is killed at the left edge (x ≥ 0) or at the right end. With scrollWidth
            // -3100 and a 1080-wide screen, that end is x ≤ -2020.
            if (pos.x >= 0)
            {
                scroll.content.DOKill();
            }
            if (scroll.content.anchoredPosition.x <= scrollWidth + Screen.width)
            {
                scroll.content.DOKill();
            }
        });
    }
}
