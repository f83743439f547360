/*
 * A story-map level button that shows the level number, star count and stage art for the best
 * enemy mode reached in its SMLevelMission data. On click it sets normal mode and opens the
 * equipment panel. Boss items run the same path but swap a boss sprite instead of the background.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class StoryMapNormalItem : StoryMapItem
{
    [SerializeField] TextMeshProUGUI txtLevel;
    [SerializeField] GameObject[] stars;
    public ZoneName _zoneUI;
    public SMLevelMission data { get; private set; }
    public string[] enemies;

    public override void OnClicked()
    {
        base.OnClicked();
        Menu.Instance.ShowEquipmentPanel(this);
    }

    public void UpdateData(SMLevelMission newData = null, bool locked = true, string[] listEnemy = null)
    {
        // A null mission leaves the item unchanged, including its lock state.
        if (newData == null)
            return;
        
        enemies = listEnemy;
        // data must be set before UpdateLockStatus, because the unlocked branch reads it.
        data = newData;
        UpdateLockStatus(locked);
    }

    public override void UpdateLockStatus(bool locked)
    {
        base.UpdateLockStatus(locked);
        if (!locked)
        {
            //level number
            if (txtLevel)
            {
                txtLevel.text = data.level.ToString();
            }

            // Stars and art follow the highest mode achieved, not Global's current EnemyMode.
            EnemyMode mode = data.GetModeMaxAchievement();

            //stars
            UpdateStars(data.GetStars(mode));

            Image bgImage = unLockedGroup.GetComponent<Image>();

            if (this is StoryMapBossItem)
            {
                // Needs a child named "Deck" whose first child's first child holds a PivotImage.
                PivotImage bossImg = transform.Find("Deck").GetChild(0).GetChild(0).GetComponent<PivotImage>();
                bossImg.sprite = Global.Instance.SpriteCache.GetBossModeStage(mode);
                bossImg.SetPivot();
            }
            else
            {
                //bg
                if (bgImage)
                {
                    bgImage.sprite = Global.Instance.SpriteCache.GetEnemyModeStage(mode);
                    bgImage.SetNativeSize();
                }
            }
        }
    }

    void UpdateStars(int number)
    {
        for (int i = 0; i < stars.Length; ++i)
        {
            // Example: a number of 2 with three stars shows the first two and hides the third.
            stars[i].SetActive(i < number);
        }
    }

    public override void SetReferenceObject(GameObject mainBtn, GameObject lockGr, GameObject unlockGr)
    {
        base.SetReferenceObject(mainBtn, lockGr, unlockGr);
    }

    public void SetReferenceObject1(GameObject txtLvl, GameObject[] stars, GameObject mainBtn, GameObject lockGr, GameObject unlockGr)
    {
        // A null text keeps the existing label reference. The stars are copied into a new array,
        // so later changes to the caller's array do not reach this item.
        if (txtLvl != null) this.txtLevel = txtLvl.GetComponent<TextMeshProUGUI>();
        this.stars = new GameObject[stars.Length];
        Array.Copy(stars, this.stars, stars.Length);
        SetReferenceObject(mainBtn, lockGr, unlockGr);
    }
}
