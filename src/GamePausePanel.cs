/*
 * A pause menu frame. Show closes any open settings panel, refreshes the mission list and sets
 * Time.timeScale to 0. Resume does not restore time itself; it asks MenuEndGame to show its resume
 * panel. Home and Replay each open a shared confirm popup. Its Yes callback hides all MenuEndGame
 * and Popup frames and calls GameManager.GoHome, with true for a replay. The mission list is
 * rebuilt only when the stored zone or level changes; otherwise the existing items are refreshed
 * in place.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GamePausePanel : MonoFrame
{
    [SerializeField]
    private ButtonBase btnReplay;
    [SerializeField]
    private ButtonBase btnResume;
    [SerializeField]
    private ButtonBase btnHome;
    [SerializeField]
    private ButtonBase btnSetting;
    [SerializeField]
    private SettingPanel settingIngamePanel;

    [Header("Mission list")]
    [SerializeField]
    private RectTransform missionListContainer;
    [SerializeField]
    private GameObject missionItemPrefab;

    [Header("Countdown")]
    [SerializeField]
    private TMP_Text txtCount;

    private List<SMMission> missions;
    /// <summary>
    /// These items are the ones spawned by the last rebuild and reused while zone and level stay
    /// the same.
    /// </summary>
    private List<MissionItem> misstionItems = new List<MissionItem>();
    /// <summary>
    /// These cache the zone and level of the list that was built. The starting value -1 makes the
    /// first check differ unless the stored values are also -1.
    /// </summary>
    int currentZone = -1;
    int currentLevel = -1;

    protected override void Start()
    {
        base.Start();
        btnReplay.onClick.AddListener(ShowReplayConfirm);
        btnResume.onClick.AddListener(Resume);
        btnHome.onClick.AddListener(ShowGoHomeConfirm);
        btnSetting.onClick.AddListener(ShowSetting);
    }

    public override void Show(object arrayData = null, bool animate = true)
    {
        base.Show(arrayData, animate);
        // Closing settings first means the pause menu never opens on top of a leftover settings
        // view.
        if (settingIngamePanel.IsActive)
            settingIngamePanel.Back();
        UpdateMission();
        Time.timeScale = 0;
        btnReplay.gameObject.SetActive(Global.Instance.GameMode != GameMode.SpecialMode);
    }

    /// <summary>
    /// The panel always hides without animation, whatever argument is passed.
    /// </summary>
    public override void Hide(bool animated = true)
    {
        base.Hide(false);
    }

    public override void Back(bool animate = true)
    {
        // Back closes settings if they are open, and only otherwise resumes.
        if (settingIngamePanel.IsActive)
            settingIngamePanel.Back();
        else
            Resume();
    }

    public bool IsShowing()
    {
        return gameObject.activeSelf;
    }

    public void Resume()
    {
        MenuEndGame.Instance.ShowGameResumePanel();
    }

    void ShowSetting()
    {
        settingIngamePanel.ShowIngame();
    }

    void ShowGoHomeConfirm()
    {
        // This passes a null noAction and tapToHide true, so Cancel or a tap outside only closes
        // the confirm popup.
        Popup.Instance.ShowConfirmPopup(GoHome, null,"你确定?","离开", true, "是的", "取消");
    }

    void GoHome()
    {
        MenuEndGame.Instance.HideAll();
        Popup.Instance.HideAll();
        GameManager.Instance.GoHome();
    }

    void ShowReplayConfirm()
    {
        Popup.Instance.ShowConfirmPopup(Replay, null, "你确定?","重试", true, "是的", "取消");
    }

    void Replay()
    {
        MenuEndGame.Instance.HideAll();
        Popup.Instance.HideAll();
        GameManager.Instance.GoHome(true);
    }

    void UpdateMission()
    {
        EnemyMode eMode = Global.Instance.EnemyMode;
        if (currentLevel != PrefData.CurrentLevel || currentZone != PrefData.CurrentZone)
        {
            currentZone = PrefData.CurrentZone;
            currentLevel = PrefData.CurrentLevel;
            // Zone and level are 1-based. For example, zone 2, level 3 reads
            // ListMissionData[1].ListLevelMission[2].
            SMLevelMission levelMission = DataManager.instance.MissionData.ListMissionData[PrefData.CurrentZone - 1].ListLevelMission[PrefData.CurrentLevel - 1];
            missions = levelMission.ListMission;
            // The old item objects and the reference list are both cleared before new items are
            // spawned.
            missionListContainer.ClearChilds();
            misstionItems.Clear();
            foreach (SMMission ms in missions)
            {
                GameObject item = missionItemPrefab.Spawn(missionListContainer);
                // The scale is forced to 1 after each item is spawned under the container.
                item.transform.localScale = Vector3.one;
                MissionItem mi = item.GetComponent<MissionItem>();
                mi.Init(ms, eMode);
                misstionItems.Add(mi);
            }
        }
        else
        {
            // When the level is the same, only the enemy mode and progress of each item are
            // refreshed.
            foreach (MissionItem mi in misstionItems)
            {
                mi.eMode = eMode;
                mi.UpdateProgression();
            }
        }
        if(misstionItems!=null)
            foreach (MissionItem mi in misstionItems)
            {
                // Mission items are hidden in SpecialMode, whichever branch ran above.
                mi.gameObject.SetActive(Global.Instance.GameMode!=GameMode.SpecialMode);
            }
    }

    IEnumerator SetUpMissionAnimation()

    {
        foreach(MissionItem mi in misstionItems)
        {
            
        }
        yield return null;
    }
}
