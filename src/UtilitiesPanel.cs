/*
 * Provides a debug panel for editing saved game state. Start fills the material, currency, unlock
 * and data-option dropdowns and wires their buttons. Each handler reads a dropdown index and input
 * fields, then forwards the change to PrefData, DataManager, SoundManager or Utilities. Index 0 of
 * every dropdown is a placeholder header, so handlers act only on index 1 and above, and material
 * index n maps to MaterialBaseData.Datas[n - 1]. The panel also shows the device clock each frame,
 * toggles immortal mode, and closes by recycling its object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UtilitiesPanel : MonoBehaviour
{
    [SerializeField] private Button BtnClose = null;
    [SerializeField] private ButtonBase BtnImmortal = null;
    [SerializeField] private Dropdown DropDownMaterial = null;
    [SerializeField] private InputField inputNumberMat = null;
    [SerializeField] private Button BtnDropDownAdd = null;
    [SerializeField] private Button BtnAddAll = null;
    [SerializeField] private Button BtnRemoveAll = null;
    [SerializeField] private Dropdown dropdownCurrency = null;
    [SerializeField] private InputField inputCurrencyValue = null;
    [SerializeField] private Button btnAddCurrency = null;
    [SerializeField] private Button btnAddAllCurrency;
    [SerializeField] private Button btnRemoveCurrency;
    [SerializeField] private Dropdown dropdownUnlock = null;
    [SerializeField] private Button btnApplyUnlock = null;
    [SerializeField] private Dropdown dropdownDataOption = null;
    [SerializeField] private Button btnApplyData = null;

    [SerializeField] private Text TxtCurrentTime;
    [SerializeField] private Toggle ToggleBGM = null;
    [SerializeField] private Toggle ToggleSE = null;
    [SerializeField] private Toggle ToggleTestMap = null;
    [SerializeField] private Toggle ToggleTestCatAds = null;
    [SerializeField] private Toggle ToggleDebugLog = null;
    [SerializeField] private Slider SliderBGM = null;
    [SerializeField] private Slider SliderSE = null;
    [SerializeField] private Button btnUnlockZone;
    [SerializeField] private InputField inputLevel;
    [SerializeField] private InputField inputZone;

    /// <summary>
    /// Mirrors PrefData.ImmortalMode and is refreshed whenever the button title is updated.
    /// </summary>
    private bool IsImmortalMode;

    private void Awake()
    {
        // Runs in Awake, so the button title matches the saved flag before the first frame.
        UpdateImmortalText();
    }

    private void Start()
    {
        BtnClose.onClick.AddListener(Hide);
        BtnImmortal.onClick.AddListener(SetImmortalMode);

        SetupDropDownDataOption();
        btnApplyData.onClick.AddListener(ApplyClearData);

        SetupDropDownCurrencyOption();
        btnAddCurrency.onClick.AddListener(AddCurrency);
        btnAddAllCurrency.onClick.AddListener(AddAllCurrency);
        btnRemoveCurrency.onClick.AddListener(RemoveCurrency);

        SetupDropDownMaterialOption();
        BtnDropDownAdd.onClick.AddListener(AddMaterial);
        BtnAddAll.onClick.AddListener(AddAllMaterial);
        BtnRemoveAll.onClick.AddListener(RemoveAllMaterial);

        btnUnlockZone.onClick.AddListener(OnUnlockZone);

        SetupDropDownUnlockOption();
        btnApplyUnlock.onClick.AddListener(ApplyUnlock);

        UpdateMusicAndSound();

        // The lambdas ignore their argument and pass the control itself, so each handler reads the
        // current value from the control.
        SliderBGM.onValueChanged.AddListener((float value) => { OnSliderBGMChanged(SliderBGM); });
        SliderSE.onValueChanged.AddListener((float value) => { OnSliderSEChanged(SliderSE); });
        ToggleBGM.onValueChanged.AddListener((bool isOn) => { OnToggleBGMChanged(ToggleBGM); });
        ToggleSE.onValueChanged.AddListener((bool isOn) => { OnToggleSEChanged(ToggleSE); });
    }

    private void Update()
    {
        // DateTime.Now is the device's local clock, refreshed every frame.
        TxtCurrentTime.text = "次数: " + DateTime.Now;
    }

    /// <summary>
    /// Adds the typed amount of the selected material. Because index 0 is the placeholder, dropdown
    /// value 3 selects Datas[2].
    /// </summary>
    private void AddMaterial()
    {
        // Only empty text and the placeholder selection are filtered here; the text then goes
        // straight to int.Parse.
        if (inputNumberMat.text.Equals(string.Empty) || inputNumberMat.text.Length == 0 || DropDownMaterial.value == 0)
        {
            return;
        }

        var materialAmount = int.Parse(inputNumberMat.text);
        DataManager.instance.OwnedMaterials.AddItem(
            DataManager.instance.MaterialBaseData.Datas[DropDownMaterial.value - 1], materialAmount, SMScene.None);
    }

    /// <summary>
    /// Adds the same parsed amount to every material in MaterialBaseData; text that does not parse
    /// makes it do nothing.
    /// </summary>
    private void AddAllMaterial()
    {
        int materialAmount;
        if (!int.TryParse(inputNumberMat.text, out materialAmount))
        {
            return;
        }
        foreach (var materialInfor in DataManager.instance.MaterialBaseData.Datas)
        {
            DataManager.instance.OwnedMaterials.AddItem(materialInfor, materialAmount, SMScene.None);
        }
    }

    private void RemoveAllMaterial()
    {
        // Removes every owned item whose Id is not empty, then saves the list.
        DataManager.instance.OwnedMaterials.items.RemoveAll(w => !w.Id.Equals(string.Empty));
        DataManager.instance.OwnedMaterials.Save();
    }

    /// <summary>
    /// Option order must match Datas order, since AddMaterial maps index n to Datas[n - 1].
    /// </summary>
    private void SetupDropDownMaterialOption()
    {
        DropDownMaterial.ClearOptions();
        DropDownMaterial.options.Add(new Dropdown.OptionData("---Select Material---"));

        foreach (var material in DataManager.instance.MaterialBaseData.Datas)
        {
            DropDownMaterial.options.Add(new Dropdown.OptionData(material.Name, null));
        }
    }

    private void UpdateMusicAndSound()
    {
    }

    private void OnSliderBGMChanged(Slider s)
    {
        // The slider value is passed straight through as the BGM volume.
        SoundManager.instance.SetBGMVolume(s.value);
    }

    private void OnSliderSEChanged(Slider s)
    {
        SoundManager.instance.SetSEVolume(s.value);
    }

    private void OnToggleBGMChanged(Toggle change)
    {
    }

    /// <summary>
    /// Reads ToggleSE directly rather than the passed toggle; for the listener set in Start, both
    /// are the same control.
    /// </summary>
    private void OnToggleSEChanged(Toggle change)
    {
        SoundManager.instance.SetSeStatus(ToggleSE.isOn);
    }

    void OnToggleTestMapChanged(Toggle change)
    {
    }

    private void UpdateImmortalText()
    {
        IsImmortalMode = PrefData.ImmortalMode;
        BtnImmortal.SetTitle("Set immortal " + (IsImmortalMode ? "开" : "关"), ButtonBase.TitleType.Text);
    }

    /// <summary>
    /// Flips the saved flag, then refreshes the cached field and the title.
    /// </summary>
    private void SetImmortalMode()
    {
        PrefData.ImmortalMode = !PrefData.ImmortalMode;
        UpdateImmortalText();
    }

    /// <summary>
    /// Option positions are what AddCurrency and RemoveCurrency switch on: 1 coin, 2 gem, 3 to 5
    /// the three spell kinds, 6 flag. Reordering here means changing those switches too.
    /// </summary>
    private void SetupDropDownCurrencyOption()
    {
        dropdownCurrency.ClearOptions();
        dropdownCurrency.options.Add(new Dropdown.OptionData("---Select Currency---"));
        dropdownCurrency.options.Add(new Dropdown.OptionData("Coin", Global.Instance.SpriteCache.GetCommonSprite("icon_coin")));
        dropdownCurrency.options.Add(new Dropdown.OptionData("Gem", Global.Instance.SpriteCache.GetCommonSprite("icon_gem")));
        dropdownCurrency.options.Add(new Dropdown.OptionData("CSpells", Global.Instance.SpriteCache.GetCommonSprite("spell_hero")));
        dropdownCurrency.options.Add(new Dropdown.OptionData("SSpells", Global.Instance.SpriteCache.GetCommonSprite("spell_sword")));
        dropdownCurrency.options.Add(new Dropdown.OptionData("PSpells", Global.Instance.SpriteCache.GetCommonSprite("spell_pet")));
        dropdownCurrency.options.Add(new Dropdown.OptionData("Flag", Global.Instance.SpriteCache.GetCommonSprite("icon_coin")));
    }

    /// <summary>
    /// Negative input is rejected, so adding never subtracts. The placeholder or any unknown index
    /// falls through the switch and changes nothing. Example: index 2 with text 50 calls
    /// UpdateGem(50).
    /// </summary>
    private void AddCurrency()
    {
        int amount;
        if (!int.TryParse(inputCurrencyValue.text, out amount) || amount < 0)
        {
            return;
        }

        switch (dropdownCurrency.value)
        {
            case 1:
                PrefData.UpdateCoin(amount, SMScene.None);
                break;
            case 2:
                PrefData.UpdateGem(amount, SMScene.None);
                break;
            case 3:
                PrefData.UpdateSpellsHero(amount, SMScene.None);
                break;
            case 4:
                PrefData.UpdateSpellsSword(amount, SMScene.None);
                break;
            case 5:
                PrefData.UpdateSpellsPet(amount, SMScene.None);
                break;
            case 6:
                PrefData.UpdateFlag(amount, SMScene.None);
                break;
        }
    }

    /// <summary>
    /// Adds the same amount to all six currencies, whatever the dropdown shows.
    /// </summary>
    private void AddAllCurrency()
    {
        int amount;
        if (!int.TryParse(inputCurrencyValue.text, out amount) || amount < 0)
        {
            return;
        }

        PrefData.UpdateCoin(amount, SMScene.None);
        PrefData.UpdateGem(amount, SMScene.None);
        PrefData.UpdateSpellsHero(amount, SMScene.None);
        PrefData.UpdateSpellsSword(amount, SMScene.None);
        PrefData.UpdateSpellsPet(amount, SMScene.None);
        PrefData.UpdateFlag(amount, SMScene.None);
    }

    /// <summary>
    /// Subtracts by passing the negated amount; for example, text 20 with Coin selected calls
    /// UpdateCoin(-20). Any floor on the balance is up to PrefData.
    /// </summary>
    private void RemoveCurrency()
    {
        int amount;
        if (!int.TryParse(inputCurrencyValue.text, out amount) || amount < 0)
        {
            return;
        }

        switch (dropdownCurrency.value)
        {
            case 1:
                PrefData.UpdateCoin(-amount, SMScene.None);
                break;
            case 2:
                PrefData.UpdateGem(-amount, SMScene.None);
                break;
            case 3:
                PrefData.UpdateSpellsHero(-amount, SMScene.None);
                break;
            case 4:
                PrefData.UpdateSpellsSword(-amount, SMScene.None);
                break;
            case 5:
                PrefData.UpdateSpellsPet(-amount, SMScene.None);
                break;
            case 6:
                PrefData.UpdateFlag(-amount, SMScene.None);
                break;
        }
    }

    /// <summary>
    /// Index order must match the ApplyUnlock switch: 1 characters, 2 swords, 3 levels, 4 clear
    /// level data.
    /// </summary>
    private void SetupDropDownUnlockOption()
    {
        dropdownUnlock.ClearOptions();
        dropdownUnlock.options.Add(new Dropdown.OptionData("---Select Unlock---"));
        dropdownUnlock.options.Add(new Dropdown.OptionData("Unlock All Skin"));
        dropdownUnlock.options.Add(new Dropdown.OptionData("解锁所有宝剑"));
        dropdownUnlock.options.Add(new Dropdown.OptionData("解锁所有级别"));
        dropdownUnlock.options.Add(new Dropdown.OptionData("清除所有级别的数据"));
    }

    private void ApplyUnlock()
    {
        switch (dropdownUnlock.value)
        {
            case 1:
                UnlockAllCharacter();
                break;
            case 2:
                UnlockAllSword();
                break;
            case 3:
                UnlockAllLevel();
                break;
            case 4:
                ClearAllLevelData();
                break;
        }
    }

    private void UnlockAllCharacter()
    {
        DataManager.instance.UnlockAllCharacter();
    }

    private void UnlockAllSword()
    {
        DataManager.instance.UnlockAllSword();
    }

    private void UnlockAllLevel()
    {
        DataManager.instance.UnlockAllMap();
    }

    private void ClearAllLevelData()
    {
        DataManager.instance.ClearAllMapData();
    }

    /// <summary>
    /// Index order must match ApplyClearData: 1 server user data, 2 all local data, 3 daily login
    /// reset.
    /// </summary>
    private void SetupDropDownDataOption()
    {
        dropdownDataOption.ClearOptions();
        dropdownDataOption.options.Add(new Dropdown.OptionData("---Select Data Option---"));
        dropdownDataOption.options.Add(new Dropdown.OptionData("(1) Clear Server User Data"));
        dropdownDataOption.options.Add(new Dropdown.OptionData("(2) 清除所有本地数据"));
        dropdownDataOption.options.Add(new Dropdown.OptionData("重置每日登录"));
    }

    private void ApplyClearData()
    {
        switch (dropdownDataOption.value)
        {
            case 1:
                ClearServerUserData();
                break;
            case 2:
                ClearAllGameData();
                break;
            case 3:
                ResetDailyLogin();
                break;
        }
    }

    /// <summary>
    /// Restarts the application right after the local data is cleared.
    /// </summary>
    private void ClearAllGameData()
    {
        DataManager.instance.ClearAllData();
        Utilities.RestartApplication();
    }

    private void ClearServerUserData()
    {
        Utilities.ClearServerUserData();
    }

    /// <summary>
    /// Writes the never-claimed markers that HomeScene.CheckDailyLogin checks, then calls it so the
    /// badge reappears; HomeScene.Instance must exist.
    /// </summary>
    void ResetDailyLogin()
    {
        PrefData.DailyRewardChecked = 0;
        PrefData.DailyRewardCheckinDate = DateTime.MinValue;

        HomeScene.Instance.CheckDailyLogin();
    }

    public void Logout()
    {
    }

    /// <summary>
    /// Both fields must parse before anything is written; the level and zone become both the
    /// unlocked and the current values.
    /// </summary>
    private void OnUnlockZone()
    {
        int level;
        int zone;
        if (!int.TryParse(inputLevel.text, out level) || !int.TryParse(inputZone.text, out zone))
        {
            return;
        }

        PrefData.UnlockedLevel = level;
        PrefData.CurrentLevel = level;
        PrefData.UnlockedZone = zone;
        PrefData.CurrentZone = zone;
    }

    /// <summary>
    /// Each AddMiniModeT method adds the amount under one season target key in PrefData.
    /// </summary>
    public void AddMiniModeT1(int amount)
    {
        PrefData.AddCurrentSeasonAmount("TARGET1_AMOUNT", amount);
    }

    public void AddMiniModeT2(int amount)
    {
        PrefData.AddCurrentSeasonAmount("TARGET2_AMOUNT", amount);
    }

    public void AddMiniModeT3(int amount)
    {
        PrefData.AddCurrentSeasonAmount("TARGET3_AMOUNT", amount);
    }

    public void OnDebugLogChanged()
    {
        // Copies the debug-log toggle state into Utilities.ShowDebugLogPanel.
        Utilities.ShowDebugLogPanel = ToggleDebugLog.isOn;
    }

    void Hide()
    {
        // Closes the panel by recycling its object rather than destroying it.
        gameObject.Recycle();
    }
}
