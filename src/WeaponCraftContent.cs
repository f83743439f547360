/*
 * Drives the weapon crafting view: it shows next-level stats and required materials, starts a
 * timed craft, counts it down, and finishes it on its own, for gems, or by shortening it after a
 * rewarded video. OnUpdateWeaponInfo loads a weapon and resets the view, while Update checks the
 * saved craft time every frame, refreshes the countdown and skip labels, and completes the craft
 * once its duration has passed. While a craft runs, a looping smith animation, a repeating sound
 * and a particle effect every three seconds play, each held back by a flag so only one of each
 * runs. Completion goes through DataManager.ForceCraft, whose callback refreshes the stats, skins
 * and info panels and shows the success popup.
 */
using Spine.Unity;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WeaponCraftContent : MonoBehaviour
{
    [SerializeField] SuccessCraftingPanel successPanel;
    [SerializeField] ParticleSystem crafting;
    [SerializeField] SkeletonGraphic craftMan;
    /// <summary>
    /// Color of the cost label when the cost is above PrefData.CurrentSpellsSword.
    /// </summary>
    [SerializeField] Color colorNotEnoughSpells;
    [SerializeField] WeaponBagPanel weaponBagPanel;

    /// <summary>
    /// Spine animation looped on track 0 while crafting.
    /// </summary>
    string craftManAnimation = "Action";

    [SerializeField] WeaponExtendContent _weaponExtendContent;
    [SerializeField] MaterialPackContent materialPackContent;
    [SerializeField] ScrollListInventory<WeaponInfor> scrollListInventory;

    [Header("Bottom Content")]
    [SerializeField] RectTransform bottomParent;
    [SerializeField] RectTransform bottomContent1;
    [SerializeField] RectTransform bottomContent2;
    [SerializeField] TextMeshProUGUI txtTimeCrafCountdown;
    [SerializeField] ButtonBase btnCraft;
    [SerializeField] ButtonBase btnSkip;
    [SerializeField] ButtonBase btnOpenNow;

    [Header("Weapon Infor")]
    [SerializeField] TextMeshProUGUI[] weaponInfo;

    [Header("Not Craft")]
    [SerializeField] RectTransform BottomNotCraft;

    [Header("Crafting")]
    [SerializeField] RectTransform BottomCrafting;

    [Header("Other")]
    [SerializeField] TextMeshProUGUI txtCommingSoon;

    [SerializeField] Image imgBottomWeapon;

    [SerializeField] ButtonBase btnDesc;

    /// <summary>
    /// Weapon shown by the view, set by OnUpdateWeaponInfo; most handlers read it without a null
    /// check, so it must be set before they run.
    /// </summary>
    WeaponInfor weaponInfor;
    /// <summary>
    /// True while the craft animation should run; PlaySequence reads it to decide whether to
    /// schedule itself again.
    /// </summary>
    bool isDoingCraftAnim = false;
    /// <summary>
    /// True while a PlaySequence chain is scheduled, so DoCrafting never starts a second one.
    /// </summary>
    bool isPlaySESequence = false;

    /// <summary>
    /// Last reduce time that Update wrote to the skip label, so the label is rewritten only when
    /// the value changes.
    /// </summary>
    float reduceTimeVideoReward;

    /// <summary>
    /// Plays the clip once and schedules itself again after rate seconds with a DOTween delayed
    /// call, giving a repeating sound; once isDoingCraftAnim is false, the next call stops the
    /// audio and ends the chain.
    /// </summary>
    private void PlaySequence(AudioSource audio, AudioClipInfor infor, float rate)
    {
        if (!isDoingCraftAnim)
        {
            audio.Stop();
            isPlaySESequence = false;
            return;
        }
        else
            isPlaySESequence = true;

        audio.loop = false;
        audio.clip = infor.Clip;
        audio.volume = infor.Volume;
        audio.Play();

        DG.Tweening.DOVirtual.DelayedCall(rate, () => {
            PlaySequence(audio, infor, rate);
        });
    }

    void DoCrafting(bool state)
    {
        isDoingCraftAnim = state;
        AudioSource audio = craftMan.GetComponent<AudioSource>();

        // Stopping the craft does not cancel the pending call: the chain ends at its next tick,
        // and until then isPlaySESequence stays true.
        if (!isPlaySESequence)
        {
            PlaySequence(audio, SoundManager.instance.renKiem, 0.33f);
        }


        if (craftMan == null)
        {
            Debug.Log("Null CraftMan");
            return;
        }

        // The character is hidden when state is false; its animation is looped on track 0 or the
        // track is cleared.
        craftMan.gameObject.SetActive(state);

        if (craftMan.AnimationState == null)
        {
            Debug.Log("Null CraftMan AnimationState");
            return;
        }

        if (state) {
            craftMan.AnimationState.SetAnimation(0, craftManAnimation, true);
        }
        else
            craftMan.AnimationState.ClearTrack(0);
    }

    void Awake() {
        // Toggles the child named "Board" and restarts its scroll animation on every press.
        btnDesc.onClick.AddListener(() => {
            var board = btnDesc.transform.Find("Board").gameObject;
            board.SetActive(!board.activeInHierarchy);
            board.GetComponent <ScrollImageComponent>().DoScroll(0.15f);
        });
    }

    private void OnEnable() {
        // Resets the animation each time the view is enabled, and redraws the last shown weapon if
        // there is one.
        DoCrafting(false);

        crafting.Play();

        if (weaponInfor != null)
            RealoadWeaponInfor(weaponInfor);
    }

    void OnCountDownCraftTime(string time)
    {
        txtTimeCrafCountdown.text = time;
    }

    void ShowCommingSoon(bool state)
    {
        txtCommingSoon.gameObject.SetActive(state);
        bottomParent.gameObject.SetActive(!state);
    }

    /// <summary>
    /// Pays the remaining gem cost from GetGemRemainToSkip and finishes the craft at once; with too
    /// few gems only an error notice is shown.
    /// </summary>
    void OnOpenNow() {
        int gemRemainToSkip = weaponInfor.GetGemRemainToSkip();

        if (PrefData.CurrentGem >= gemRemainToSkip)
        {
            PrefData.UpdateGem(-gemRemainToSkip, SMScene.Sword, true);

            ForceCraft(weaponInfor);
        }
        else
        {
            NotificationText.Instance.Show("宝石不足!", NotificationText.NoticeType.Error);
        }
    }
    
    void ShowSuccess()
    {
        Sprite iconSword = Global.Instance.SpriteCache.GetSwordSprite(weaponInfor.Id);
        Popup.Instance.ShowPopup<SuccessCraftingPanel>(
            successPanel.gameObject,
            new SuccessCraftingPanel.Params(
                iconSword,
                weaponInfor.Name, 
                false, 1, 1)
        );
    }

    void RealoadWeaponInfor(WeaponInfor weaponInfor)
    {
        OnUpdateWeaponInfo(weaponInfor);
    }

    /// <summary>
    /// Loads a weapon into the view. The stat texts fill weaponInfo slots 0 to 4, so that array
    /// needs five entries; when GetNextLevelInfor returns null they keep their previous text.
    /// </summary>
    public void OnUpdateWeaponInfo(WeaponInfor weaponInfor)
    {
        if (weaponInfor.currentLevel > -1)
            _weaponExtendContent.OnTheBtnTabSelected(0);

        this.weaponInfor = weaponInfor;

        WeaponUnlockType unlockType = weaponInfor.UnlockType;
        MaterialCraftInfo materialUnlock = weaponInfor.UnlockMaterial;
        
        WeaponLevelInfor levelInfor = weaponInfor.GetNextLevelInfor();
        if (levelInfor != null)
        {
            weaponInfo[0].text = "+" + levelInfor.DmgMin +"伤害";
            weaponInfo[1].text = "+" + levelInfor.CritPercent + "%暴击几率";
            weaponInfo[2].text = "+" + levelInfor.ExtraHP + "最响亮名字";
            weaponInfo[3].text = "+" + levelInfor.DmgCrit + "%暴击伤害";
            weaponInfo[4].text = levelInfor.Cost.ToString();
            weaponInfo[4].color = levelInfor.Cost > PrefData.CurrentSpellsSword? colorNotEnoughSpells : Color.white;
        }
        
        // A craft counts as running while the elapsed time is below CraftDuration; the countdown
        // bottom panel is then shown and material details are turned off.
        bool doCrafting = weaponInfor.GetTimeFromCraftingToNow() < weaponInfor.CraftDuration;
        OpenBottomCrafting(doCrafting);

        if (unlockType == WeaponUnlockType.ComingSoon)
        {
            ShowCommingSoon(true);
        }
        else if (txtCommingSoon.gameObject.activeInHierarchy)
        {
            ShowCommingSoon(false);
        }

        materialPackContent.Update3Materials(materialUnlock, !doCrafting);

        // StopAllCoroutines cancels a pending DelayCall whose callback would have cleared
        // isDoingEffectRise, so the flag is reset here by hand.
        isDoingEffectRise = false;
        DoCrafting(false);
        StopAllCoroutines();
    }

    /// <summary>
    /// True while a DelayCall for the particle effect is pending, so Update starts at most one at a
    /// time.
    /// </summary>
    bool isDoingEffectRise = false;
    void Update()
    {
        if (weaponInfor != null)
        {
            if (weaponInfor != null)
            {
                // Nothing below runs unless PrefData holds a craft for this weapon.
                if (PrefData.HasWeaponCrafting(weaponInfor.n_Id) == false)
                    return;
            }

            if (weaponInfor.currentLevel > -1)
                _weaponExtendContent.OnTheBtnTabSelected(0);

            int timeBetween = weaponInfor.GetTimeFromCraftingToNow();
            // Once the elapsed time reaches CraftDuration, the craft is completed from here even
            // if the player never pressed a button.
            if (timeBetween >= weaponInfor.CraftDuration)
            {
                ForceCraft(weaponInfor);
                DoCrafting(false);
                return;
            }
            else if (timeBetween < weaponInfor.CraftDuration)
            {
                // Shows the remaining seconds; a 600 duration with 450 elapsed shows 150 in
                // ConvertToTimeFormat2's format.
                txtTimeCrafCountdown.text = Utilities.ConvertToTimeFormat2(weaponInfor.CraftDuration - timeBetween);

                TextMeshProUGUI txtGemSkipRemain = btnOpenNow.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

                var gemRemainToSkip = weaponInfor.GetGemRemainToSkip();
                txtGemSkipRemain.text = gemRemainToSkip.ToString();

                // Restarts the particle effect every three seconds while the craft runs.
                if (!isDoingEffectRise)
                {
                    isDoingEffectRise = true;
                    StartCoroutine(
                        DelayCall(3, () => {
                            materialPackContent.DoEffectRiseToTarget();
                            isDoingEffectRise = false;
                        }));
                }

                if (!isDoingCraftAnim)
                    DoCrafting(true);
            }

            // The skip amount depends on how many times this weapon's craft has been shortened, as
            // read from PrefData.
            int reduceTimes = PrefData.GetWeaponCraftingReduceTimes(weaponInfor.n_Id);
            float currentReduceTime = TimeDefined.GetReduceTime(reduceTimes, (int)weaponInfor.CraftDuration);
            if (currentReduceTime != reduceTimeVideoReward)
            {
                reduceTimeVideoReward = currentReduceTime;
                // Written in raw seconds with an "s" suffix; RefreshSkipByAds writes the same
                // label in ConvertToTimeFormat2's format.
                btnSkip.GetComponentInChildren<TextMeshProUGUI>().text = "跳过 " +  reduceTimeVideoReward + "s";
            }
        }
    }

    /// <summary>
    /// Waits time seconds through Yielder.Get, then runs action; StopAllCoroutines or disabling the
    /// object cancels it.
    /// </summary>
    IEnumerator DelayCall(float time, System.Action action) {
        yield return Yielder.Get(time);
        action();
    }

    /// <summary>
    /// Completion happens when DataManager invokes the callback; with isShowExtend false,
    /// OnFinishCraft does nothing.
    /// </summary>
    public void ForceCraft(WeaponInfor weaponInfor, bool isShowExtend = true)
    {
        DataManager.instance.ForceCraft(weaponInfor, () =>
        {
            OnFinishCraft(isShowExtend);
        });
    }

    void OnFinishCraft(bool isShowExtend = true)
    {
        if (isShowExtend)
        {
            // Refreshes stats, skins and the bag info panel, which is given currentLevel + 1 as
            // the level to show.
            _weaponExtendContent.StatsContent.OnChangeInventoryData(weaponInfor, false);
            _weaponExtendContent.SkinsContent.OnChangeInventoryData(weaponInfor);

            _weaponExtendContent.OnTheBtnTabSelected(0);

            weaponBagPanel.infoPanel.UpdateWeaponInfo(
                weaponInfor.currentLevel + 1,
                weaponInfor.Name,
                Global.Instance.SpriteCache.GetSwordSprite(weaponInfor.Id)
                );

            // Popup Show Crafting Success
            ShowSuccess();

            DoCrafting(false);
        }
    }

    void AssignEventButton()
    {
        // Called once from Start, so listeners are not added again each time the object is
        // re-enabled.
        btnCraft.onClick.AddListener(OnCraftClicked);
        btnOpenNow.onClick.AddListener(OnOpenNow);
        btnSkip.onClick.AddListener(OnBtnSkipAdsClicked);
    }

    void OpenBottomCrafting(bool state)
    {
        // Only one bottom panel is visible: the craft panel when state is false, the countdown
        // panel when it is true.
        bottomContent1.gameObject.SetActive(!state);
        bottomContent2.gameObject.SetActive(state);
    }

    void OnBtnSkipAdsClicked()
    {
        ReduceCraftingTime();
        Tracking.LogRewardAds(Tracking.AdsType.SkipCraft, true);
    }

    void ReduceCraftingTime()
    {
        // Despite its name this is the remaining time. With duration 600 and 500 elapsed it is
        // 100; a reduce time of 120 finishes the craft, while 60 passes 60 and the current skip
        // count to DecreaseCraftingTime.
        var timeElapsed = weaponInfor.CraftDuration - weaponInfor.GetTimeFromCraftingToNow();
        int numReduceSkipTimes = PrefData.GetWeaponCraftingReduceTimes(weaponInfor.n_Id);
        var reduceTime = TimeDefined.GetReduceTime(numReduceSkipTimes, (int)weaponInfor.CraftDuration);

        if (timeElapsed <= reduceTime)
        {
            ForceCraft(weaponInfor);
        }
        else
        {
            weaponInfor.DecreaseCraftingTime((int)reduceTime, numReduceSkipTimes);
            RefreshSkipByAds();
        }
    }

    /// <summary>
    /// Rewrites the skip label with the reduce time for the current skip count.
    /// </summary>
    void RefreshSkipByAds()
    {
        var timeElapsed = weaponInfor.CraftDuration - weaponInfor.GetTimeFromCraftingToNow();
        int numReduceSkipTimes = PrefData.GetWeaponCraftingReduceTimes(weaponInfor.n_Id);
        btnSkip.GetComponentInChildren<TextMeshProUGUI>().text = $"跳过 {Utilities.ConvertToTimeFormat2(TimeDefined.GetReduceTime(numReduceSkipTimes, (int)weaponInfor.CraftDuration))}";
    }

    void OnCraftClicked()
    {
        // Needs both CheckCraftable and enough PrefData.CurrentSpellsSword for the first level's
        // cost; failing either only shows an error notice.
        if (weaponInfor.CheckCraftable())
        {
            if (PrefData.CurrentSpellsSword < weaponInfor.LevelInfors[0].Cost)
            {
                NotificationText.Instance.Show("剑咒符不足!", NotificationText.NoticeType.Error);
                return;
            }

            OpenBottomCrafting(weaponInfor.CheckCraftable());

            // In tutorial mode, crafting moves the tutorial on by one step.
            if (Global.Instance.GameMode == GameMode.Tutorial)
                GameManager.Instance.TutorialUIStep += 1;

            DataManager.instance.CraftWeapon(weaponInfor);

            // Redraws the materials with details off and the particle effect on.
            materialPackContent.Update3Materials(weaponInfor.UnlockMaterial, false, true);
        }
        else
        {
            NotificationText.Instance.Show("材料不足", NotificationText.NoticeType.Error);
        }
    }

    private void Start()
    {
        AssignEventButton();
    }
}
