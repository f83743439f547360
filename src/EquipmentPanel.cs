/*
 * Runs the pre-battle loadout screen: it shows the two equipped swords and the current character
 * with summed HP and damage. For story levels it also shows a left panel of missions and three
 * enemy-mode buttons. Show picks the layout from the type of its data argument, refreshes swords
 * and character, and then sets up enemy modes, which need mapItemSelected. Equip events from the
 * weapon, character and pet pickers refresh the view while it is open. Start Battle stops while a
 * sword or the character is flagged as lost passive; otherwise it writes the chosen level and mode
 * and loads the game scene.
 */
using System;
using System.Collections;
using UnityEngine;
using Sydelio.Common;
using TMPro;
using UnityEngine.UI;
using Spine.Unity;

public class EquipmentPanel : MonoFrame
{
    [Header("Content")]
    [SerializeField] private RectTransform leftPanel;
    [SerializeField] private RectTransform rightPanel;

    [Header("Single Button")]
    [SerializeField] private ButtonBase btnEquiptSword1;
    [SerializeField] private ButtonBase btnEquiptSword2;
    [SerializeField] private ButtonBase btnSelectCharacter;
    [SerializeField] private ButtonBase btnSelectPet;
    [SerializeField] private ButtonBase btnStartBattle;
    [SerializeField] private ButtonBase[] btnEnemyModes;
    private EnemyMode eMode;
    private bool enemyModeListenersAdded;

    [Header("Image")]
    [SerializeField] private Image imgSword1;
    [Header("Image")]
    [SerializeField] private Image imgSword2;
    [SerializeField] private Transform characterParent;

    [Header("Base char infor")]
    [SerializeField] private TextMeshProUGUI txtHP;
    [SerializeField] private TextMeshProUGUI txtDmg;
    /// <summary>
    /// Holds two eye effects per enemy-mode button, filled in OpenEnemyMode: button i owns slots
    /// i*2 and i*2+1, so the six slots cover three buttons.
    /// </summary>
    private ParticleSystem[] parEyes = new ParticleSystem[6];
    private Image[] imgEyes = new Image[6];
    [SerializeField] private LeftEquipmentPanel leftEquipmentPanel;

    private StoryMapNormalItem mapItemSelected;
    /// <summary>
    /// Holds the right panel's original left and right offsets, captured on the first Show before
    /// any centering changes them, so HideLeftPanel can restore them.
    /// </summary>
    private float[] originMarginRightPanel;

    /// <summary>
    /// Set by LoadCurrentSwordImage and UpdateCharacter, and checked by OnClickStartBattle to block
    /// starting a battle.
    /// </summary>
    private bool wea1LostPassive;
    private bool wea2LostPassive;
    private bool charLostPassive;

    protected override void Start()
    {
        base.Start();
        EventDispatcher.AddListener(EventKey.OnEquipWeapon, OnEquipWeapon);
        EventDispatcher.AddListener(EventKey.OnEquipCharacter, OnEquipCharacter);
        EventDispatcher.AddListener(EventKey.OnEquipPet, OnEquipCharacter);
        RegisterButtonListener();
    }

    public override void Show(object data = null, bool animated = false)
    {
        // Cleared each time, so a non-story Show does not keep a previous level and its enemy-mode
        // setup.
        mapItemSelected = null;
        if (originMarginRightPanel == null )
        {
            originMarginRightPanel = new float[] { rightPanel.offsetMin.x, rightPanel.offsetMax.x };
        }
        if (data is StoryMapNormalItem)
        {
            HideLeftPanel(false);
            mapItemSelected = data as StoryMapNormalItem;
            // Starts from the mode last stored on the level; the button click from OpenEnemyMode
            // then overrides it.
            eMode = mapItemSelected.data.CurrentEnemyMode;
            leftEquipmentPanel.SetUpDisplayPreBattle(mapItemSelected.data, eMode);
        }
        else if (data is MiniModeType)
        {
            HideLeftPanel(true);
            GetComponent<EquipmentMinimodePanel>().Show((MiniModeType)data);
        }
        else if (data is StoryMapSpecialItem)
        {
            HideLeftPanel(true);
        }
        else
        {
            HideLeftPanel(false);
            rightPanel.anchoredPosition = Vector2.zero;
        }
        LoadCurrentSwordImage();
        UpdateCharacter();
        base.Show(data, animated);
        // Runs after base.Show and returns at once when no story level was passed.
        OpenEnemyMode();
    }

    public override void Resume(bool animated)
    {
        base.Resume(animated);
        UpdateCharacter();
    }

    private void HideLeftPanel(bool state)
    {
        leftPanel.gameObject.SetActive(!state);
        if (state)
        {
            // Centers the right panel in the space the left panel leaves: with a right panel 400
            // wide in a frame 1600 wide, x = -200 - (800 - 400) / 2 = -400. The close button
            // follows on x.
            rightPanel.anchoredPosition = new Vector2(-rightPanel.rect.width / 2 - (GetComponent<RectTransform>().rect.width / 2 - rightPanel.rect.width) / 2 , 0);
            closeButton.rectTransform().anchoredPosition = new Vector2(rightPanel.anchoredPosition.x, 0);
        }
        else
        {
            // Only the x parts of the offsets are restored; y keeps its current value.
            rightPanel.offsetMin = new Vector2(originMarginRightPanel[0], rightPanel.offsetMin.y);
            rightPanel.offsetMax = new Vector2(originMarginRightPanel[1], rightPanel.offsetMax.y);
            closeButton.rectTransform().anchoredPosition = Vector2.zero;
        }
    }

    private void LoadCurrentSwordImage()
    {
        wea1LostPassive = PassiveManager.Instance.IsWeaLostPassive(PrefData.CurrentSword1);
        wea2LostPassive = PassiveManager.Instance.IsWeaLostPassive(PrefData.CurrentSword2);

        WeaponInfor weaponInfor1 = DataManager.instance.CurrentSword1;
        // One specific weapon id and skin pair is drawn unrotated; every other sword is tilted 110
        // degrees here and 70 degrees in the second slot.
        imgSword1.transform.eulerAngles = new Vector3(0f, 0f, weaponInfor1.n_Id == 6 && weaponInfor1.CurrentSkinId == 4 ? 0 : 110);
        imgSword1.sprite = Global.Instance.SpriteCache.GetSwordSprite(PrefData.CurrentSword1, weaponInfor1 == null ? 1 : weaponInfor1.CurrentSkinId);
        WeaponInfor weaponInfor2 = DataManager.instance.CurrentSword2;
        imgSword2.transform.eulerAngles = new Vector3(0f, 0f, weaponInfor2.n_Id == 6 && weaponInfor2.CurrentSkinId == 4 ? 0 : 70);
        imgSword2.sprite = Global.Instance.SpriteCache.GetSwordSprite(PrefData.CurrentSword2, weaponInfor2 == null ? 1 : weaponInfor2.CurrentSkinId);
        // Runs FitSizeTool after the sprite swap, so sizing works from the new sprite.
        imgSword1.GetComponent<FitSizeTool>().OnFitSize();
        imgSword2.GetComponent<FitSizeTool>().OnFitSize();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipWeapon, OnEquipWeapon);
        EventDispatcher.RemoveListener(EventKey.OnEquipCharacter, OnEquipCharacter);
        EventDispatcher.RemoveListener(EventKey.OnEquipPet, OnEquipCharacter);
    }

    private void OnEquipWeapon(object weaponItem)
    {
        // Reloads the swords from data before redrawing, so the images reflect the new choice.
        DataManager.instance.LoadCurrentSwords();
        LoadCurrentSwordImage();
    }

    private void OnEquipCharacter()
    {
        UpdateCharacter();
    }

    public void UpdateCharacter()
    {
        charLostPassive = PassiveManager.Instance.IsCharLostPassive(PrefData.CurrentCharacter);        
        CharacterInfor characterInfor = DataManager.instance.GetCharacter(PrefData.CurrentCharacter);
        Global.Instance.PrefabCache.UpdateCharacterUI(characterParent, PrefData.CurrentCharacter, characterInfor.CurrentSkinId);
        CharacterLevelInfor level = characterInfor.CurrentLevelInfor;
        // Without level data, it returns after the preview update and leaves the HP and damage
        // texts unchanged.
        if (level == null) return;
        // HP sums the level HP, 10 per PlayerMaxHPTimes, both swords' ExtraHP and the pet bonus,
        // for example 100 + 10*2 + 5 + 3 + 10 = 138.
        txtHP.text = (level.HP + 10 * PrefData.PlayerMaxHPTimes + DataManager.instance.GetWeapon(PrefData.CurrentSword1).GetCurrentLevelInfor().ExtraHP +
                    DataManager.instance.GetWeapon(PrefData.CurrentSword2).GetCurrentLevelInfor().ExtraHP + PrefData.HpExtraPet).ToString();
        // Damage adds only the pet bonus to the level damage.
        txtDmg.text = (level.Dmg + PrefData.DmgExtraPet).ToString();
    }

    private void RegisterButtonListener()
    {
        btnEquiptSword1.onClick.AddListener(OnClickEquipSword1);
        btnEquiptSword2.onClick.AddListener(OnClickEquipSword2);
        btnSelectCharacter.onClick.AddListener(OnClickEquipCharacter);
        btnSelectPet.onClick.AddListener(OnClickEquipPet);
        btnStartBattle.onClick.AddListener(OnClickStartBattle);
    }

    private void OnEnemyModeClick(int index, EnemyMode mode)
    {
        // Each mode button's listener sets eMode, refreshes the missions for that mode and lights
        // only that button's eye pair. Eye i belongs to button i / 2, so eyes 2 and 3 light for
        // index 1, while the other eyes stop and turn dim.
        btnEnemyModes[index].onClick.AddListener(() => 
        {
            eMode = mode;
            leftEquipmentPanel.SetUpDisplayPreBattle(mapItemSelected.data, eMode);
            for (int i = 0; i < parEyes.Length; i++)
            {
                if (i / 2 == index)
                {
                    if (!parEyes[i].isPlaying) parEyes[i].Play();
                    imgEyes[i].color = Color.white;
                }
                else
                {
                    if (!parEyes[i].isStopped) parEyes[i].Stop();
                    imgEyes[i].color = new Color(58f / 255f, 58f / 255f, 28f / 255f);
                }
            }
        });
    }

    private void OpenEnemyMode()
    {
        if (mapItemSelected == null) return;
        for (int i = 0; i < btnEnemyModes.Length; i++)
        {
            // Eyes are looked up again on every Show, under the children named E1 and E2 of each
            // button.
            parEyes[i * 2] = btnEnemyModes[i].transform.Find("E1").GetComponentInChildren<ParticleSystem>();
            parEyes[i * 2 + 1] = btnEnemyModes[i].transform.Find("E2").GetComponentInChildren<ParticleSystem>();
            imgEyes[i * 2] = btnEnemyModes[i].transform.Find("E1").GetComponentInChildren<Image>();
            imgEyes[i * 2 + 1] = btnEnemyModes[i].transform.Find("E2").GetComponentInChildren<Image>();
        }
        // The flag keeps repeated Show calls from adding the same mode listener again.
        if (!enemyModeListenersAdded)
        {
            enemyModeListenersAdded = true;
            OnEnemyModeClick(0, EnemyMode.Ease);
            OnEnemyModeClick(1, EnemyMode.Hard);
            OnEnemyModeClick(2, EnemyMode.Hell);
        }
        // Preselects the highest mode reached and moves one mode up when that mode has all 3 stars
        // and is not Hell, so a maximum of Ease with 3 stars opens on Hard.
        EnemyMode e = mapItemSelected.data.GetModeMaxAchievement();
        if (e != EnemyMode.Hell && mapItemSelected.data.GetStars(e) == 3)
        {
            e = e + 1;
        }
        StartCoroutine(InvokeClickMode((int)e));
        if (mapItemSelected)
        {
            var lm = mapItemSelected.data;
            // Hard opens once Ease is completed, and Hell once both Ease and Hard are. Locked
            // buttons show their Lock child and stop responding.
            bool m_IsUnlockHardMode = lm.IsCompletedMode(EnemyMode.Ease);
            bool m_IsUnlockHellMode = lm.IsCompletedMode(EnemyMode.Ease) && lm.IsCompletedMode(EnemyMode.Hard);
            btnEnemyModes[1].interactable = m_IsUnlockHardMode;
            btnEnemyModes[1].transform.Find("Lock").gameObject.SetActive(!m_IsUnlockHardMode);
            btnEnemyModes[2].interactable = m_IsUnlockHellMode;
            btnEnemyModes[2].transform.Find("Lock").gameObject.SetActive(!m_IsUnlockHellMode);
        }
    }

    /// <summary>
    /// Waits one frame, then invokes the button's listeners so eMode and the missions follow the
    /// preselected mode, and sets the eyes the same way directly.
    /// </summary>
    IEnumerator InvokeClickMode(int index)
    {
        yield return null;
        btnEnemyModes[index].onClick.Invoke();
        for (int i = 0; i < parEyes.Length; i++)
        {
            if (i / 2 == index)
            {
                if (!parEyes[i].isPlaying) parEyes[i].Play();
                imgEyes[i].color = Color.white;
            }
            else
            {
                if (!parEyes[i].isStopped) parEyes[i].Stop();
                imgEyes[i].color = new Color(58f / 255f, 58f / 255f, 28f / 255f);
            }
        }
    }

    private void OnClickEquipSword1()
    {
        Menu.Instance.ShowEquipWeaponPanel(true);
    }

    private void OnClickEquipSword2()
    {
        Menu.Instance.ShowEquipWeaponPanel(false);
    }

    private void OnClickEquipCharacter()
    {
        Menu.Instance.ShowEquipCharacterPanel();
    }

    private void OnClickEquipPet()
    {
        Menu.Instance.ShowEquipPetPanel();
    }

    private void OnClickStartBattle()
    {
        // Checks run in this order so that one message covers the case of both swords being
        // flagged. The first failing check shows an error notice and stops.
        if (wea1LostPassive && wea2LostPassive)
        {
            NotificationText.Instance.Show("两把剑都上锁了，再选一次!", NotificationText.NoticeType.Error);
            return;
        }
        if (wea1LostPassive)
        {
            NotificationText.Instance.Show("您的第一把剑已锁定，请再次选择!", NotificationText.NoticeType.Error);
            return;
        }
        if (wea2LostPassive)
        {
            NotificationText.Instance.Show("您的第二把剑已锁定，请再次选择!", NotificationText.NoticeType.Error);
            return;
        }
        if (charLostPassive)
        {
            NotificationText.Instance.Show("您的角色已锁定，请再次选择!", NotificationText.NoticeType.Error);
            return;
        }
        if (Global.Instance.GameMode == GameMode.NormalMode)
        {
            // In normal mode a chosen story level becomes the current zone and level before
            // OnLevelSelectedChange is sent.
            if (mapItemSelected != null)
            {
                PrefData.CurrentZone = mapItemSelected.data.zone;
                PrefData.CurrentLevel = mapItemSelected.data.level;
                EventDispatcher.Dispatch(EventKey.OnLevelSelectedChange, mapItemSelected);
            }
        }
        // Unity's object test is false for a missing or destroyed map item. The mode is saved on
        // the level, so the next Show starts from it.
        if (mapItemSelected)
        {
            mapItemSelected.data.CurrentEnemyMode = eMode;
        }
        MenuEndGame.Instance.IngamePanel.UpdateCharacterIcon();
        Global.Instance.SetEnemyMode(eMode);
        Global.Instance.GoGameScene();
        PrefData.CanShowRatePopup = false;
        Hide(true);
    }

}
