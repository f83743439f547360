/*
 * The boss version of a story-map level button. When selected, it moves the character marker to a
 * fixed offset and turns off the boss icon. The button is grayed or ungrayed together with that
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;
using TMPro;

public class StoryMapBossItem : StoryMapNormalItem
{
    [SerializeField] GameObject bossIcon;

    public override void SetSelected(Transform currentCharacter)
    {
        base.SetSelected(currentCharacter); 
        currentCharacter.rectTransform().anchoredPosition = new Vector3(0, -140, 0);
        ShowBossIcon(false);
    }

    public void ShowBossIcon(bool show)
    {
        // Returns early when there is no icon. Otherwise it applies show
        // and picks material index 1 (gray) when hidden or 0 when shown.
        if (bossIcon == null) return;
        bossIcon.SetActive(show);
        SetGrayButton(!show);
    }

    public void SetGrayButton(bool grayEnable)
    {
        GetComponent<Image>().material = Global.Instance.PrefabCache.GetMaterialColor(grayEnable ? 1 : 0);
    }

    public void SetReferenceObjectBoss(GameObject bossIcon, GameObject[] stars, GameObject mainBtn, GameObject lockGr, GameObject unlockGr)
    {
        this.bossIcon = bossIcon;
        SetReferenceObject1(null, stars, mainBtn, lockGr, unlockGr);
    }
}
