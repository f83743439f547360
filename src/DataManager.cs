/*
 * Acts as the app-wide store that joins static game tables with the player's saved progress and
 * carries out every change to that progress. Unity asset copies such as UserCharData hold the
 * runtime view the game reads. Small "owned" records such as OwnedChar are serialised to JSON
 * strings in PrefData. Each mutation updates both views and then calls a save method, and loading
 * rebuilds the runtime view by merging the owned records into fresh asset copies. InitData runs
 * the loaders in a fixed order, starting with the server-day check. Daily missions and the Event47
 * trackers count progress through EventDispatcher listeners, which are added while loading and
 * removed in OnDestroy.
 */
using System;
using Sydelio;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.SwordMan;
using Sydelio.SwordMan.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;
using Sydelio.Common;
using UniRx;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Static table of daily mission definitions. Each entry's group is compared against a
    /// MissionStats value, and its id is used as the mission key.
    /// </summary>
    public DailyMissionData DailyMissionData;
    /// <summary>
    /// Today's persisted mission list. It is rebuilt by SetNewMission on a new day or when the
    /// saved list is short.
    /// </summary>
    public MissionToday MissionToday;
    /// <summary>
    /// Four randomly grouped missions plus one final "complete all" entry make up the five.
    /// </summary>
    public const int missionTodayCount = 5;

    #region Static Data

    [Header("Base Data")]
    public GEnemyData EnemyBaseData;

    public GMaterialData MaterialBaseData;
    public SMChestData ChestBaseData;
    public SMShopCoinGemData ShopBaseData;
    /// <summary>
    /// Serialised template that Awake instantiates into ShopPackData, so server updates change the
    /// copy and not the asset.
    /// </summary>
    [SerializeField] private SMShopPackData shopPackData;
    public ConversationStory ConversationStory;

    [HideInInspector]
    public SMMapSelectionData MapData;
    [HideInInspector]
    public SMMapMissionData MissionData;

    #endregion

    #region User Data

    [Space(5)]
    [Header("User Data")]
    public GWeaponData UserWeaponData;

    /// <summary>
    /// Resolved by LoadCurrentSwords from the weapon ids stored in PrefData.
    /// </summary>
    public WeaponInfor CurrentSword1;
    public WeaponInfor CurrentSword2;
    public OwnedMaterialData OwnedMaterials = new OwnedMaterialData();
    public OwnedWeaponData OwnedWeapons = new OwnedWeaponData();

    /// <summary>
    /// Instantiated copy of the character asset. Levels, current skin and owned skins are written
    /// into it from OwnedChar; it is not saved itself.
    /// </summary>
    public GCharacterData UserCharData { get; private set; }
    /// <summary>
    /// Persisted per-character record (id, level, current skin, owned skin ids), stored as JSON in
    /// PrefData.OwnedCharacterData.
    /// </summary>
    public OwnedCharacterData OwnedChar { get; private set; }

    /// <summary>
    /// On first run (no saved string), an empty record is saved and the character stored in
    /// PrefData.CurrentCharacter is unlocked for free. If that id matches no character, the
    /// selection falls back to 1. Otherwise, older saves are converted first and then merged into
    /// UserCharData.
    /// </summary>
    private void LoadCharacterData()
    {
        UserCharData =
            Instantiate(Resources.Load<GCharacterData>("Data/CharacterData"));

        // An empty saved string is treated the same as no saved data.
        if (!PrefData.HasCharacterData || PrefData.OwnedCharacterData == string.Empty)
        {
            OwnedChar = new OwnedCharacterData();
            PrefData.OwnedCharacterData = JsonUtility.ToJson(OwnedChar);
            MergeOwnedToUserChar();

            var charInfor = UserCharData.ListData.Datas.Find(s => s.ID == PrefData.CurrentCharacter);
            if (charInfor != null)
            {
                if (!charInfor.IsOwn)
                {
                    // notUsePrice skips the level price. UnLockCharacter still passes the first
                    // skin through UnlockCharacterSkin, which charges that skin's Cost in coins
                    // unless the skin is already owned.
                    UnLockCharacter(charInfor, SMCurreny.Coin, true);

                    if (charInfor.ID == 1)
                    {
                        PrefData.CurrentCharacter = 1;
                    }
                }
            }
            else
            {
                PrefData.CurrentCharacter = 1;
            }
        }
        else
        {
            MergeLocalOldToNew();
            MergeOwnedToUserChar();
        }
    }

    /// <summary>
    /// Runs the conversion only while CDataConverted is false. It first tries to read the saved
    /// string as a full GListCharacterData list. If that yields entries, each owned character is
    /// reduced to an OwnedCharInfor (ID, level, current skin, ids of owned skins) and saved over
    /// the old string. Otherwise the string is read as OwnedCharacterData.
    /// </summary>
    private void MergeLocalOldToNew()
    {
        if (PrefData.CDataConverted)
        {
            OwnedChar = JsonUtility.FromJson<OwnedCharacterData>(PrefData.OwnedCharacterData);
            return;
        }

        GListCharacterData localGListCharacterData = null;
        // A parse failure is swallowed, leaving the list null, so the else branch reads the string
        // in the current format.
        try
        {
            localGListCharacterData = JsonUtility.FromJson<GListCharacterData>(PrefData.OwnedCharacterData);
        }
        catch (Exception e)
        {
        }

        if (localGListCharacterData != null && localGListCharacterData.Datas.Count > 0)
        {
            OwnedChar = new OwnedCharacterData();

            for (var i = 0; i < localGListCharacterData.Datas.Count; i++)
            {
                var dataa = localGListCharacterData.Datas[i];
                // Level -1 marks a character that is not owned, so no record is written for it.
                if (dataa.currentLevel == -1)
                {
                    continue;
                }

                var listowned = new List<int>();
                foreach (var itemSkin in dataa.ListSkin)
                {
                    if (itemSkin.IsOwn)
                    {
                        listowned.Add(itemSkin.Id);
                    }
                }

                OwnedChar.SimpleData.Add(new OwnedCharInfor(dataa.ID, dataa.currentLevel
                    , dataa.CurrentSkinId, listowned));
            }

            SaveCharacterData();
        }
        else
        {
            OwnedChar = JsonUtility.FromJson<OwnedCharacterData>(PrefData.OwnedCharacterData);
        }

        // Set on both branches, so the conversion runs at most once per install.
        PrefData.CDataConverted = true;
    }

    /// <summary>
    /// Pushes each owned record into the matching UserCharData entry: level, current skin, and
    /// IsOwn on every listed skin id. A stored CurrentSkin of 0 is treated as skin 1 and written
    /// back into the record, which is only persisted by the next SaveCharacterData call.
    /// </summary>
    public void MergeOwnedToUserChar()
    {
        for (var i = 0; i < OwnedChar.SimpleData.Count; i++)
        {
            var ownedChar = OwnedChar.SimpleData[i];
            var characterInfor = GetCharacter(ownedChar.ID);
            characterInfor.currentLevel = ownedChar.CurrentLevel;
            if (ownedChar.CurrentSkin == 0)
            {
                ownedChar.CurrentSkin = 1;
            }

            characterInfor.CurrentSkinId = ownedChar.CurrentSkin;
            foreach (var ownedSkin in ownedChar.Skins)
            {
                var skinInfor = characterInfor.ListSkin.Find(x => x.Id == ownedSkin);
                if (!skinInfor.IsOwn)
                {
                    skinInfor.IsOwn = true;
                }
            }
        }
    }

    /// <summary>
    /// Unlocking is an UpgradeCharacter step from level -1 to 0. On success the first entry of
    /// ListSkin is also granted.
    /// </summary>
    public bool UnLockCharacter(CharacterInfor charInfor, SMCurreny optionPurchase, bool notUsePrice = false)
    {
        var isUnlock = UpgradeCharacter(charInfor, optionPurchase, notUsePrice);
        if (isUnlock)
        {
            UnlockCharacterSkin(charInfor.ID, charInfor.ListSkin[0].Id, SMCurreny.Coin);
        }

        return isUnlock;
    }

    /// <summary>
    /// Raises a character one level, optionally charging NextLevelInfor's price in the chosen
    /// currency. Levels run from -1 (locked) to LevelInfors.Count - 1. For example, with 5 level
    /// infos the cap is 4, and an upgrade at 4 returns false with nothing changed.
    /// </summary>
    public bool UpgradeCharacter(CharacterInfor charInfor, SMCurreny optionPurchase, bool notUsePrice = false)
    {
        if (charInfor.currentLevel >= charInfor.LevelInfors.Count - 1)
        {
            return false;
        }

        var userChar = UserCharData.ListData.Datas.Find(c => c.ID == charInfor.ID);
        if (userChar == null)
        {
            Utilities.Log("Cannot craft" + charInfor.Name);
            return false;
        }

        // Each currency branch checks the balance first. When it is short, it shows an error
        // notice and returns false before anything is deducted. A currency outside these four
        // cases returns false.
        if (!notUsePrice)
        {
            var price = userChar.NextLevelInfor.GetPrice(optionPurchase);
            switch (optionPurchase)
            {
                case SMCurreny.Coin:
                    if (PrefData.CurrentCoin < price.Cost)
                    {
                        NotificationText.Instance.Show("金币不足!", NotificationText.NoticeType.Error);
                        return false;
                    }

                    PrefData.UpdateCoin(-price.Cost, SMScene.Hero);
                    break;
                case SMCurreny.Diamond:
                    if (PrefData.CurrentGem < price.Cost)
                    {
                        NotificationText.Instance.Show("宝石不足!", NotificationText.NoticeType.Error);
                        return false;
                    }

                    PrefData.UpdateGem(-price.Cost, SMScene.Hero, true);
                    break;
                case SMCurreny.CSpells:
                    if (PrefData.CurrentSpellsHero < price.Cost)
                    {
                        NotificationText.Instance.Show("咒符不足!", NotificationText.NoticeType.Error);
                        return false;
                    }

                    PrefData.UpdateSpellsHero(-price.Cost, SMScene.Hero, true);
                    break;
                case SMCurreny.Flag:
                    if (PrefData.CurrentFlag < price.Cost)
                    {
                        NotificationText.Instance.Show("旗不足!", NotificationText.NoticeType.Error);
                        return false;
                    }

                    PrefData.UpdateFlag(-price.Cost, SMScene.Hero);
                    break;
                default:
                    return false;
            }
        }

        // The level is raised on the UserCharData entry found by ID, not necessarily on the
        // charInfor passed in.
        userChar.currentLevel++;
        // Reaching level 1 adds the character's passive pack to PassiveManager.
        if (userChar.currentLevel == 1)
        {
            PassiveManager.Instance.AddPackPassiveChar(userChar.ID);
        }

        // Level 0 means the character was just unlocked. A new owned record is created with skin 1
        // in both views; later levels only update the stored level.
        if (userChar.currentLevel == 0)
        {
            OwnedChar.AddOwnChar(userChar.ID);
            OwnedChar.SimpleData.Find(x => x.ID == userChar.ID)
                .CurrentSkin = 1;
            UserCharData.ListData.Datas.Find(x => x.ID == userChar.ID)
                .CurrentSkinId = 1;
        }
        else
        {
            OwnedChar.UpdateOwnChar(userChar.ID, userChar.currentLevel);
        }

        Tracking.LogCharacter(userChar.ID.ToString(), userChar.currentLevel);
        SaveCharacterData();
        EventDispatcher.Dispatch(EventKey.OnUpgradeCharacter, this);
        EventDispatcher.Dispatch(EventKey.OnUpdateAchievement);

        // Only upgrades that leave charInfor above level 0 can enable the rate popup, and only
        // while it has not been completed.
        if (!PrefData.RatePopupDone && charInfor.currentLevel > 0)
        {
            PrefData.CanShowRatePopup = true;
        }

        return true;
    }

    /// <summary>
    /// Grants a skin and optionally a level without charging. A negative level, an unknown id, or a
    /// level at or beyond LevelInfors.Count returns early. The level only ever rises, and only on
    /// the UserCharData entry. For example, unlockedLevel 2 on a character at level 3 leaves it at
    /// 3.
    /// </summary>
    public void SaveCharacter(int cID, int skinID = 1, int unlockedLevel = 0)
    {
        if (unlockedLevel < 0)
        {
            return;
        }

        var targetChar = UserCharData.ListData.Datas.Find(c => c.ID == cID);
        if (targetChar == null)
        {
            return;
        }

        if (unlockedLevel >= targetChar.LevelInfors.Count)
        {
            return;
        }

        if (unlockedLevel > targetChar.currentLevel)
        {
            targetChar.currentLevel = unlockedLevel;
        }

        OwnedChar.SaveSkin(cID, skinID);
        targetChar.SaveSkin(skinID);
        EventDispatcher.Dispatch(EventKey.OnNewCharacterSkinUnlocked);
        SaveCharacterData();
    }

    /// <summary>
    /// Only OwnedChar is serialised. UserCharData is rebuilt from it on the next load by
    /// MergeOwnedToUserChar.
    /// </summary>
    public void SaveCharacterData()
    {
        PrefData.OwnedCharacterData = JsonUtility.ToJson(OwnedChar);
    }

    /// <summary>
    /// Gives every character one free UpgradeCharacter step. Locked ones reach level 0 without the
    /// first-skin grant that UnLockCharacter adds, owned ones gain a level, and capped ones stay
    /// unchanged.
    /// </summary>
    public void UnlockAllCharacter()
    {
        foreach (var c in UserCharData.ListData.Datas)
        {
            UpgradeCharacter(c, SMCurreny.Coin, true);
        }
    }

    /// <summary>
    /// Buys a skin with the given currency. An id of -1, a missing ListSkin or an unknown skin id
    /// returns false, and an owned skin returns false without charging. On success the skin becomes
    /// current and owned and is saved through OwnedChar.
    /// </summary>
    public bool UnlockCharacterSkin(int cID, int skinID, SMCurreny currency)
    {
        if (cID == -1 || skinID == -1)
        {
            return false;
        }

        var targetChar = UserCharData.ListData.Datas.Find(x => x.ID == cID);
        if (targetChar.ListSkin == null)
        {
            Debug.LogError("Null PackSkinData or PackSkinState");
            return false;
        }

        var skin = targetChar.ListSkin.Find(x => x.Id == skinID);
        var skinInfo = targetChar.ListSkin.Find(x => x.Id == skinID);

        if (skin == null || skinInfo == null)
        {
            Debug.LogError("Null SkinState or SkinInfo by ID");
            return false;
        }

        if (skin.IsOwn)
        {
            return false;
        }

        // Only Diamond, Coin and Flag are charged here; another currency value passes the switch
        // with no deduction.
        switch (currency)
        {
            case SMCurreny.Diamond:
                if (PrefData.CurrentGem < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("宝石不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateGem(-skinInfo.Cost, SMScene.Hero, true);
                break;
            case SMCurreny.Coin:
                if (PrefData.CurrentCoin < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("金币不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateCoin(-skinInfo.Cost, SMScene.Hero);
                break;
            case SMCurreny.Flag:
                if (PrefData.CurrentFlag < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("旗不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateFlag(-skinInfo.Cost, SMScene.Hero);
                break;
        }

        targetChar.CurrentSkinId = skinID;
        OwnedChar.SaveSkin(cID, skinID);
        skin.IsOwn = true;
        SaveCharacterData();
        EventDispatcher.Dispatch(EventKey.OnNewCharacterSkinUnlocked);
        return true;
    }

    public CharacterInfor GetCharacter(int ID)
    {
        return UserCharData.ListData.GetCharacter(ID);
    }

    /// <summary>
    /// Switches to a skin the player already owns. It returns false if the character is not owned
    /// or the skin is not owned, and otherwise updates both views and saves.
    /// </summary>
    public bool SaveCurrentSkin(int id, int currentSkin)
    {
        var targetChar = UserCharData.ListData.Datas.Find(x => x.ID == id);
        var targetSkin = targetChar.ListSkin.Find(x => x.Id == currentSkin);
        if (targetChar == null || !targetChar.IsOwn || !targetSkin.IsOwn)
        {
            return false;
        }

        targetChar.CurrentSkinId = currentSkin;
        var simpleChar = OwnedChar.SimpleData.Find(x => x.ID == id);
        simpleChar.CurrentSkin = currentSkin;
        SaveCharacterData();
        return true;
    }

    /// <summary>
    /// Counts characters at level 0 or above, which are the unlocked ones.
    /// </summary>
    public int GetTotalCharacterOwned()
    {
        var charOwned = UserCharData.ListData.Datas.FindAll(c => c.currentLevel >= 0);
        return charOwned?.Count ?? 0;
    }

    #endregion

    #region Daily Mission

    /// <summary>
    /// The highest id in the table serves as the "complete all" mission, which SetNewMission always
    /// appends last.
    /// </summary>
    public int idCompleteAllMission { get { return DailyMissionData.lsData.Max(x => x.id); } }

    /// <summary>
    /// Reads the saved list and regenerates it when it is missing or holds fewer than five entries.
    /// It then registers the mission listeners, so this must run only once per instance.
    /// </summary>
    private void LoadDailyMissionData()
    {
        MissionToday = JsonUtility.FromJson<MissionToday>(PrefData.MissionToday);
        if (MissionToday == null || MissionToday.lsMission.Count < missionTodayCount)
        {
            SetNewMission();
        }

        RegisterUpdateMission();
    }

    /// <summary>
    /// Picks four distinct groups by re-rolling duplicates. Random.Range with int bounds excludes
    /// the upper bound, so groups come from 1 to maxGroup - 1; for example, maxGroup 10 gives
    /// groups 1 to 9. The table needs at least four such groups, or the re-roll loop cannot finish.
    /// </summary>
    private void SetNewMission()
    {
        MissionToday = new MissionToday();
        var lsMis = MissionToday.lsMission;

        var maxGroup = DailyMissionData.lsData.Max(x => x.group);
        var groups = new int[missionTodayCount - 1];
        groups[0] = UnityEngine.Random.Range(1, maxGroup);
        for (var i = 1; i < groups.Length; i++)
        {
            var rnd = UnityEngine.Random.Range(1, maxGroup);
            while (groups.Contains(rnd))
            {
                rnd = UnityEngine.Random.Range(1, maxGroup);
            }

            groups[i] = rnd;
        }

        for (var i = 0; i < groups.Length; i++)
        {
            var group = DailyMissionData.lsData.FindAll(x => x.group == groups[i]);

            // Group 3 is trimmed to ids below minID + CurrentZone. For example, ids 30 to 34 with
            // CurrentZone 2 keep only 30 and 31.
            if (groups[i] == 3)
            {
                var minID = group.Min(x => x.id);
                group.RemoveAll(x => x.id >= minID + PrefData.CurrentZone);
            }

            var rndId = UnityEngine.Random.Range(0, group.Count);
            var data = DailyMissionData.lsData.Find(x => x.id == group[rndId].id);
            // Each mission starts at progress 0. Its detail text (a target enemy or material id,
            // or empty) comes from SetDetailMisssion.
            lsMis.Add(new MissionTodayInfor(data.id, 0, SetDetailMisssion(data)));
        }

        lsMis.Add(new MissionTodayInfor(idCompleteAllMission, 0, string.Empty));
        SaveMissionToday();
    }

    public bool HasDailyMissionNoti =>
        MissionToday.lsMission.Exists(x => !x.claimed && x.completed);

    /// <summary>
    /// Chooses the target for hunt-type missions. The zone-fixed types use zones 1 to 4, and the
    /// material types use the current zone with grade "B", "A" or "S". Every other type gets an
    /// empty detail.
    /// </summary>
    private string SetDetailMisssion(DailyMissionInfor data)
    {
        if (data.missionType == MissionType.GoEnemyZ1)
        {
            return GetRandomEnemyPassed(1);
        }
        else if (data.missionType == MissionType.GoEnemyZ2)
        {
            return GetRandomEnemyPassed(2);
        }
        else if (data.missionType == MissionType.GoEnemyZ3)
        {
            return GetRandomEnemyPassed(3);
        }
        else if (data.missionType == MissionType.GoEnemyZ4)
        {
            return GetRandomEnemyPassed(4);
        }
        else if (data.missionType == MissionType.GoEnemyMaterialB)
        {
            return GetRandomEnemyPassed(PrefData.CurrentZone, "B");
        }
        else if (data.missionType == MissionType.GoEnemyMaterialA)
        {
            return GetRandomEnemyPassed(PrefData.CurrentZone, "A");
        }
        else if (data.missionType == MissionType.GoEnemyMaterialS)
        {
            return GetRandomEnemyPassed(PrefData.CurrentZone, "S");
        }

        return string.Empty;
    }

    /// <summary>
    /// Picks a random enemy from a random level of a zone, clamping the zone to the map count - 1
    /// and to CurrentZone. With an empty maType it returns the enemy id. Otherwise it returns the
    /// id of a material of that grade tied to an enemy in the same level.
    /// </summary>
    private string GetRandomEnemyPassed(int zone = -1, string maType = "")
    {
        var maps = MapData.ListMap;
        if (zone >= maps.Count)
        {
            zone = maps.Count - 1;
        }

        if (zone == -1)
        {
            var no = UnityEngine.Random.Range(1, PrefData.CurrentZone);
        }

        if (zone > PrefData.CurrentZone)
        {
            zone = PrefData.CurrentZone;
        }

        // The int Random.Range excludes CurrentLevel, and level 10 is rejected. For example,
        // CurrentLevel 5 gives 1 to 4, which is then used directly as the LevelInfomation index.
        var level = UnityEngine.Random.Range(1, PrefData.CurrentLevel);
        while (level == 10)
        {
            level = UnityEngine.Random.Range(1, PrefData.CurrentLevel);
        }
        var enemyIndex = maps[zone - 1].LevelInfomation[level].MapEnemies;
        var enemType = enemyIndex[UnityEngine.Random.Range(0, enemyIndex.Count)];
        if (maType == string.Empty)
        {
            return enemType;
        }

        var intEnemy = Utilities.GetNum(enemType);
        var matInfors = MaterialBaseData.Datas;

        // A material belongs to an enemy when its GetNum value divided by 10 (integer division)
        // equals the enemy's number; for example, 123 / 10 = 12 matches enemy 12.
        var matByID = matInfors.FindAll(x => Utilities.GetNum(x.Id) / 10 == intEnemy);
        // Returns empty when no enemy in this level has a material of the wanted grade. This keeps
        // the re-roll loop below from running without end.
        if (!enemyIndex.Any(e => matInfors.Exists(x => Utilities.GetNum(x.Id) / 10 == Utilities.GetNum(e) && x.Type == maType)))
        {
            return string.Empty;
        }

        // Re-rolls enemies from the same level until one has a material of the wanted grade.
        while (matByID == null || matByID.Count == 0 ||
               matByID.Find(x => x.Type == maType) == null)
        {
            enemType = enemyIndex[UnityEngine.Random.Range(0, enemyIndex.Count)];
            intEnemy = Utilities.GetNum(enemType);
            matByID = matInfors.FindAll(x => Utilities.GetNum(x.Id) / 10 == intEnemy);
        }

        return matByID.Find(x => x.Type == maType).Id;
    }

    /// <summary>
    /// Each handler maps one game event to a MissionStats value for UpdateMissionToday.
    /// UnRegisterUpdateMission removes the same delegates.
    /// </summary>
    private void RegisterUpdateMission()
    {
        EventDispatcher.AddListener(EventKey.FinishSpecialMap, MissionOnFinishSpecialMap);
        EventDispatcher.AddListener(EventKey.OnCoinChange, MissionOnCoinChange);
        EventDispatcher.AddListener(EventKey.OnEnemyDie, MissionOnEnemyDie);

        EventDispatcher.AddListener(EventKey.OnWatchVideoReward, MissionOnWatchVideoReward);

        EventDispatcher.AddListener(EventKey.ClearMapNoKillEnemy, MissionOnClearMapNoKillEnemy);

        EventDispatcher.AddListener(EventKey.ClearMapNoTakingDamage, MissionOnClearMapNoTakingDamage);

        EventDispatcher.AddListener(EventKey.ClearMapNoCollectItem, MissionOnClearMapNoCollectItem);

        EventDispatcher.AddListener(EventKey.OnCollectMaterial, MissionOnCollectMaterial);

        EventDispatcher.AddListener(EventKey.OnCompletedAllMission, MissionOnCompletedAllMission);
    }

    private void UnRegisterUpdateMission()
    {
        EventDispatcher.RemoveListener(EventKey.FinishSpecialMap, MissionOnFinishSpecialMap);
        EventDispatcher.RemoveListener(EventKey.OnCoinChange, MissionOnCoinChange);
        EventDispatcher.RemoveListener(EventKey.OnEnemyDie, MissionOnEnemyDie);

        EventDispatcher.RemoveListener(EventKey.OnWatchVideoReward, MissionOnWatchVideoReward);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoKillEnemy, MissionOnClearMapNoKillEnemy);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoTakingDamage, MissionOnClearMapNoTakingDamage);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoCollectItem, MissionOnClearMapNoCollectItem);

        EventDispatcher.RemoveListener(EventKey.OnCollectMaterial, MissionOnCollectMaterial);

        EventDispatcher.RemoveListener(EventKey.OnCompletedAllMission, MissionOnCompletedAllMission);
    }

    private void MissionOnFinishSpecialMap(object obj)
    {
        UpdateMissionToday(MissionStats.ClrStory, 1);
    }

    /// <summary>
    /// The payload is the signed coin change. UpdateMissionToday counts only negative values, as
    /// spending.
    /// </summary>
    private void MissionOnCoinChange(object obj)
    {
        UpdateMissionToday(MissionStats.UseCoin, (int) obj);
    }

    /// <summary>
    /// The dying Enemy is passed on so its SID can be matched against each mission's detail.
    /// </summary>
    private void MissionOnEnemyDie(object obj)
    {
        UpdateMissionToday(MissionStats.KillEnemy, 1, obj);
    }

    private void MissionOnWatchVideoReward(object obj)
    {
        UpdateMissionToday(MissionStats.WatchVdReward, 1);
    }

    private void MissionOnClearMapNoKillEnemy(object obj)
    {
        UpdateMissionToday(MissionStats.ClrWOKillE, 1);
    }

    private void MissionOnClearMapNoTakingDamage(object obj)
    {
        UpdateMissionToday(MissionStats.ClrWOTakeDmg, 1);
    }

    private void MissionOnClearMapNoCollectItem(object obj)
    {
        UpdateMissionToday(MissionStats.ClrWOCollectItem, 1);
    }

    private void MissionOnCollectMaterial(object obj)
    {
        UpdateMissionToday(MissionStats.CollectMa, 1, obj);
    }

    /// <summary>
    /// The payload comes from ClaimedMission: 0 when the final entry is claimed and 1 for any other
    /// claim, so this mission counts the other claims.
    /// </summary>
    private void MissionOnCompletedAllMission(object obj)
    {
        UpdateMissionToday(MissionStats.Complete, (int) obj);
    }

    /// <summary>
    /// Adds progress to every one of today's missions whose table group equals the stat. Calls made
    /// in tutorial mode are ignored. Progress only accumulates here, and the list is saved once
    /// after the loop.
    /// </summary>
    private void UpdateMissionToday(MissionStats stats, int amount = 1, object obj = null)
    {
        if (Global.Instance.GameMode == GameMode.Tutorial)
        {
            return;
        }

        foreach (var i in MissionToday.lsMission)
        {
            var isSameMission = DailyMissionData.lsData.Find(x => x.id == i.id).group == (int) stats;
            if (!isSameMission)
            {
                continue;
            }

            // Spending arrives as a negative change. It is turned positive, so spending 50 coins
            // adds 50, and gains are skipped.
            if (stats == MissionStats.UseCoin)
            {
                if (amount >= 0)
                {
                    continue;
                }

                amount = -amount;
            }
            else if (stats == MissionStats.KillEnemy)
            {
                // Kills count only when the enemy's SID equals the mission detail, ignoring case.
                var enemy = (Enemy) obj;
                if (enemy.enemyInfo.SID.ToUpper() != i.missionDetail.ToUpper())
                {
                    continue;
                }
            }
            else if (stats == MissionStats.CollectMa)
            {
                // Material pickups count their whole stack (ma.Count) when the id matches the
                // detail, ignoring case.
                var ma = (MaterialInfor) obj;
                if (ma.Id.ToUpper() != i.missionDetail.ToUpper())
                {
                    continue;
                }

                amount = ma.Count;
            }

            i.current += amount;
            EventDispatcher.Dispatch(EventKey.DailyMissionChanged, i.id);
        }

        SaveMissionToday();
    }

    /// <summary>
    /// Returns the progress of one of today's missions, or logs an error and returns 0 for an
    /// unknown id.
    /// </summary>
    public int GetMissionToday(int id)
    {
        var data = MissionToday.lsMission.Find(x => x.id == id);
        if (data == null)
        {
            Debug.LogErrorFormat("Null mission {0}", id);
            return 0;
        }

        return data.current;
    }

    /// <summary>
    /// Marks the mission claimed, notifies the "complete all" counter, and saves.
    /// </summary>
    public void ClaimedMission(int id)
    {
        var data = MissionToday.lsMission.Find(x => x.id == id);
        if (data == null)
        {
            Debug.LogErrorFormat("Null mission {0}", id);
            return;
        }

        data.claimed = true;
        EventDispatcher.Dispatch(EventKey.OnCompletedAllMission, id == idCompleteAllMission ? 0 : 1);
        SaveMissionToday();
    }

    public void SaveMissionToday()
    {
        PrefData.MissionToday = JsonUtility.ToJson(MissionToday);
    }

    #endregion

    #region Init Data

    public static bool IsNewUser;
    /// <summary>
    /// Set by the first Awake and kept across scene loads.
    /// </summary>
    public static DataManager instance { get; private set; }
    public SMShopPackData ShopPackData { get; private set; }

    /// <summary>
    /// The first instance becomes the singleton and survives scene changes; later copies destroy
    /// their GameObject. The remaining steps of Awake still run on every instance.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyObject(gameObject);
        }

        ShopPackData = Instantiate(shopPackData);
        UpdateServerSetting();

        RemoteData.Instance.AddDefaultData();
        RemoteData.Instance.LoadAsyncData();
    }

    /// <summary>
    /// Removes both listener sets, which are registered only during InitData.
    /// </summary>
    private void OnDestroy()
    {
        UnRegisterUpdateMission();
        UnRegisterUpdateEvent47();
    }

    /// <summary>
    /// The order matters. SaveToday runs first so that a day change resets missions and counters.
    /// LoadWeaponData must precede MergeUserWeaponData, which must precede LoadCurrentSwords,
    /// because each reads what the previous one built. The callback runs after the last loader
    /// returns.
    /// </summary>
    public void InitData(Action callback)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        SaveToday();
        MaterialBaseData.LoadData();
        LoadInventoryData();
        LoadWeaponData();
        MergeUserWeaponData();
        LoadCharacterData();
        LoadPetData();
        LoadCurrentSwords();
        LoadMapData();
        LoadMissionData();
        LoadDailyMissionData();
        LoadAchievementData();
        LoadEvent47Data();
        LoadEvent47Shop();
        if (callback != null)
        {
            callback();
        }
    }

    public void ClearAllData()
    {
        PrefData.ResetAllData();
    }

    public void ClearAllServerAndLocalData()
    {
        PrefData.ResetAllData();
    }

    /// <summary>
    /// Needs the server time. If ServerSetting or its Time is missing, it hands itself to
    /// UpdateServerSetting and returns. Otherwise it resets daily-reward and sale/event state and
    /// detects a new day.
    /// </summary>
    private void SaveToday()
    {
        if (ServerSetting == null || string.IsNullOrEmpty(ServerSetting.Time))
        {
            UpdateServerSetting(SaveToday);
            return;
        }

        var serverTimeToday = ServerSetting.Time.ToDateTime();
        // After 28 daily check-ins, the counter restarts once the server date passes the last
        // check-in date.
        if (PrefData.DailyRewardChecked >= 28)
        {
            var lastDailyCheckinDate = PrefData.DailyRewardCheckinDate;
            if (lastDailyCheckinDate.Date < serverTimeToday.Date)
            {
                PrefData.DailyRewardChecked = 0;
            }
        }

        CheckSalePackEnable(serverTimeToday);
        CheckEvent47Enable(serverTimeToday);

        // A first run with no stored open time counts as a new day.
        if (string.IsNullOrEmpty(PrefData.LastOpenTime))
        {
            SetNewDay(serverTimeToday.Day);
            return;
        }

        var lastOpenTime = PrefData.LastOpenTime.ToDateTime();
        // Only calendar dates are compared, so reopening later on the same server day does
        // nothing.
        if (serverTimeToday.Date > lastOpenTime.Date)
        {
            SetNewDay(serverTimeToday.Day);
        }
    }

    /// <summary>
    /// Stores the server time as the last open time, then resets the per-zone tickets, today's
    /// missions and the Brief47 entry, and increments the login day count. The Brief47 entry is
    /// made before the increment. When InitData later runs LoadBriefEvent47Data, it sees the id
    /// mismatch and rebuilds the entry for the new day.
    /// </summary>
    private void SetNewDay(int day)
    {
        PrefData.LastOpenTime = ServerSetting.Time;
        OnFirstOpenGameInThisDay(day);
        SetNewMission();
        SetNewBrief47Day();
        UpdateLoginDays();
    }

    /// <summary>
    /// For every ZoneName, refills the special tickets to GameConfig.SpecialGiveTicket and zeroes
    /// today's purchase count.
    /// </summary>
    private void OnFirstOpenGameInThisDay(int today)
    {
        foreach (ZoneName zoneName in Enum.GetValues(typeof(ZoneName)))
        {
            PrefData.SetSpecialGiveTicket(zoneName, GameConfig.SpecialGiveTicket);
            PrefData.SetSpecialPurchasedTimesToday(zoneName, 0);
        }
    }

    /// <summary>
    /// Enables the limited pack and the gem sale pack when both their open and end times are
    /// non-empty. No date is compared here. Either branch pushes PackTimeSetting into ShopPackData,
    /// and these flags are only ever set to true here.
    /// </summary>
    private void CheckSalePackEnable(DateTime today)
    {
        if (ServerSetting.ShopSeting == null) return;
        if (!string.IsNullOrEmpty(ServerSetting.ShopSeting.LimitedPackOpenTime) &&
            !string.IsNullOrEmpty(ServerSetting.ShopSeting.LimitedPackEndTime))
        {
            Global.Instance.GameConfig.LimitedPackEnable = true;
            if (ServerSetting.ShopSeting.PackTimeSetting != null &&
                ServerSetting.ShopSeting.PackTimeSetting.Length > 0)
            {
                ShopPackData.UpdateFromServer(ServerSetting.ShopSeting.PackTimeSetting);
            }
        }

        if (!string.IsNullOrEmpty(ServerSetting.ShopSeting.GemSalePackOpenTime) &&
            !string.IsNullOrEmpty(ServerSetting.ShopSeting.GemSalePackEndTime))
        {
            Global.Instance.GameConfig.SalePackEnable = true;
            if (ServerSetting.ShopSeting.PackTimeSetting != null &&
                ServerSetting.ShopSeting.PackTimeSetting.Length > 0)
            {
                ShopPackData.UpdateFromServer(ServerSetting.ShopSeting.PackTimeSetting);
            }
        }
    }

    /// <summary>
    /// Event47Enable turns on when today's date lies within the open and end dates, both ends
    /// inclusive.
    /// </summary>
    private void CheckEvent47Enable(DateTime today)
    {
        if (ServerSetting.Event47 == null)
        {
            Debug.LogError("Null Event 47");
            return;
        }
          
        Debug.Log(ServerSetting.Event47.ToString());

        var openTime = ServerSetting.Event47.OpenTime;
        var endTime = ServerSetting.Event47.EndTime;
        if (!string.IsNullOrEmpty(openTime) && !string.IsNullOrEmpty(endTime))
        {
            var open = openTime.ToDateTime();
            var end = endTime.ToDateTime();

            if (open.Date <= today.Date && today.Date <= end.Date)
            {
                Global.Instance.GameConfig.Event47Enable = true;
            }

            // Month and day are compared separately. For example, an end date of the 10th of month
            // 5 sets the flag on the 15th of month 6, but not on the 12th.
            if (today.Month > end.Month && today.Day > end.Day + 4)
            {
                Global.Instance.GameConfig.Shop47Expired = true;
            }
        }
    }

    /// <summary>
    /// A stored second sword id of 0 is replaced with weapon 6 and saved. Either slot stays null if
    /// its id matches no weapon.
    /// </summary>
    public void LoadCurrentSwords()
    {
        CurrentSword1 = instance.UserWeaponData.Datas.Find(w => w.n_Id == PrefData.CurrentSword1);
        if (PrefData.CurrentSword2 == 0)
        {
            PrefData.CurrentSword2 = 6;
        }

        CurrentSword2 = instance.UserWeaponData.Datas.Find(w => w.n_Id == PrefData.CurrentSword2);
    }

    /// <summary>
    /// Adds every weapon in UserWeaponData that has no OwnedWeapons entry, passing 1 to
    /// AddNewWeapon. MergeUserWeaponData is not called here.
    /// </summary>
    public void UnlockAllSword()
    {
        var swordWasNotOwnedList = (from wea in UserWeaponData.Datas
            select new
            {
                wea,
                we = OwnedWeapons.Weapons.Find(w => w.n_Id == wea.n_Id)
            }
            into a
            where a.we == null
            select a.wea.n_Id).ToList();

        foreach (var weaponID in swordWasNotOwnedList)
        {
            OwnedWeapons.AddNewWeapon(weaponID, 1);
        }
    }

    #endregion

    /// <summary>
    /// Returns null when no chest has the id.
    /// </summary>
    public SMChest GetChestInfo(int id)
    {
        return instance.ChestBaseData.ListChest.Find(c => c.Id == id);
    }

    #region Archievement

    public AchievementData AchievementData;

    /// <summary>
    /// Loads and copies the asset only once; later calls keep the existing instance.
    /// </summary>
    public void LoadAchievementData()
    {
        if (AchievementData == null)
        {
            AchievementData =
                Instantiate(
                    Resources.Load<AchievementData>("Data/AchievementData"));
        }
    }

    /// <summary>
    /// Returns true as soon as any achievement's CanClaim is true. Achievements with an empty
    /// lsState are never asked.
    /// </summary>
    public bool HasAchievementClaimable()
    {
        if (AchievementData == null)
        {
            LoadAchievementData();
        }

        if (AchievementData == null)
        {
            return false;
        }

        foreach (var c in AchievementData.lsAchievementInfor)
        {
            for (var i = 0; i < c.lsState.Count; i++)
            {
                if (c.CanClaim())
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region Infomation

    /// <summary>
    /// Enemies are matched by comparing SID with the enum member's name.
    /// </summary>
    public EnemyInfor GetEnemyInfor(EnemyTypeID type)
    {
        var e = EnemyBaseData.Datas.Find(x => x.SID == type.ToString());
        return e;
    }

    #endregion

    #region Mini Mode

    [Header("Mini Mode Data")]
    [SerializeField]
    private MiniModeData _data;

    public MiniModeSeason CurrentSeason;

    /// <summary>
    /// Uses local device time, and Convert.ToDateTime parses with the current culture. The first
    /// season whose From and To range (both inclusive) contains now becomes current; if none does,
    /// CurrentSeason ends as null.
    /// </summary>
    public void UpdateCurrentSeason()
    {
        var now = DateTime.Now;
        foreach (var season in instance._data.ListSeason)
        {
            var fromDate = Convert.ToDateTime(season.FromDate);
            var toDate = Convert.ToDateTime(season.ToDate);
            if (now < fromDate || now > toDate)
            {
                CurrentSeason = null;
                continue;
            }

            CurrentSeason = season;
            Utilities.Log(CurrentSeason.SeasonName);
            break;
        }
    }

    #endregion

    #region Event 4-7

    public Event47Data Event47Data;
    private Brief47Simple brief47Today;
    /// <summary>
    /// One-based day of the event, computed in LoadEvent47Data from the server time and the event
    /// open time.
    /// </summary>
    public int dayEvent47 =0;
    private Login47Simple loginSimple;
    private PlayTime47Simple playTimeSimple;
    /// <summary>
    /// Whole minutes of Time.time already added to PrefData.PlayedTime47, so each save adds only
    /// the new minutes.
    /// </summary>
    private int savePlayedTime;
    public Mara47Simple Mara47Simple;
    public Event47ShopData Event47ShopData;
    private Shop47Simple shop47Simple;

    public void SaveOnQuit()
    {
        SavePlayedTime();
    }

    public void SaveOnPause()
    {
        SavePlayedTime();
    }

    public void SaveOnFocus()
    {
    }

    /// <summary>
    /// Waits for server settings the same way SaveToday does. For example, an event that opened on
    /// the 1st, with server time on the 3rd, gives a 2-day difference + 1 = day 3. LoginDays47 is
    /// then capped at that day and raised to at least 1 before the Brief, Mara and login trackers
    /// load.
    /// </summary>
    private void LoadEvent47Data()
    {
        if (ServerSetting == null)
        {
            UpdateServerSetting(LoadEvent47Data);
            return;
        }

        if (ServerSetting.Event47 != null)
        {
            var eventOpenTime = ServerSetting.Event47.OpenTime.ToDateTime();
            var firstDate = ServerSetting.Time.ToDateTime();
            dayEvent47 = firstDate.Subtract(eventOpenTime).Days + 1;
        }

        if (PrefData.LoginDays47 > dayEvent47)
        {
            PrefData.LoginDays47 = dayEvent47;
        }

        if (PrefData.LoginDays47 <= 0)
        {
            PrefData.LoginDays47 = 1;
        }

        LoadBriefEvent47Data();
        LoadMara47Data();
        LoadLoginEvent47Data();
    }

    /// <summary>
    /// Brief47 progress counts only through day 21 of the event; Mara47 progress counts on every
    /// day.
    /// </summary>
    private void UpdateMissionEvent47(MissionStats stats, int amount = 1, object obj = null)
    {
        if (Global.Instance.GameMode == GameMode.Tutorial)
        {
            return;
        }

        if (dayEvent47 <= 21)
        {
            UpdateBrief47Today(stats, amount, obj);
        }

        UpdateMarathon47(stats, amount, obj);
    }

    #region Brief

    /// <summary>
    /// Keeps the saved entry only if its id equals the current login day, and otherwise starts a
    /// fresh one. It also registers the Event47 listeners, which OnDestroy removes.
    /// </summary>
    private void LoadBriefEvent47Data()
    {
        brief47Today = JsonUtility.FromJson<Brief47Simple>(PrefData.Brief47);
        if (brief47Today == null || brief47Today.id != loginDays)
        {
            SetNewBrief47Day();
        }

        RegisterUpdateEvent47();
    }

    /// <summary>
    /// The entry's id is the login day, which GetBrief47Infor uses to find that day's mission in
    /// briefMissions.
    /// </summary>
    public void SetNewBrief47Day()
    {
        brief47Today = new Brief47Simple(loginDays);
        SaveBrief47Today();
    }


    public bool HasEvent47Noti => HasBrief47Noti || HasMara47Noti || HasLogin47Noti;

    public bool HasBrief47Noti
    {
        get
        {
            if (brief47Today == null)
            {
                return false;
            }

            return brief47Today.completed && !brief47Today.claimed;
        }
    }

    public Brief47Simple GetBrief47Today()
    {
        return brief47Today;
    }

    public void ClaimBrief47Today()
    {
        brief47Today.claimed = true;
        EventDispatcher.Dispatch(EventKey.OnClaimEvent47);
    }

    public void SaveBrief47Today()
    {
        PrefData.Brief47 = JsonUtility.ToJson(brief47Today);
    }

    /// <summary>
    /// Returns null when the event data or its brief list is missing or empty.
    /// </summary>
    public Brief47Infor GetBrief47Infor(int id)
    {
        if (Event47Data == null || Event47Data.briefMissions == null || Event47Data.briefMissions.Count == 0)
        {
            return null;
        }

        return Event47Data.briefMissions.Find(x => x.id == id);
    }

    /// <summary>
    /// OnCoinChange has two handlers. Event47OnUseCoin counts negative changes as spending, and
    /// Event47OnGainCoin counts positive changes as income.
    /// </summary>
    private void RegisterUpdateEvent47()
    {
        EventDispatcher.AddListener(EventKey.OnEnemyDie, Event47OnEnemyDie);

        EventDispatcher.AddListener(EventKey.OnCoinChange, Event47OnUseCoin);

        EventDispatcher.AddListener(EventKey.OnCoinChange, Event47OnGainCoin);

        EventDispatcher.AddListener(EventKey.PlayTime, Event47OnPlayTime);

        EventDispatcher.AddListener(EventKey.OnWatchVideoReward, Event47OnWatchVideoReward);

        EventDispatcher.AddListener(EventKey.OnUseWeaKillEnemy, Event47OnUseWeaKillEnemy);

        EventDispatcher.AddListener(EventKey.OnCharacterDie, Event47OnCharacterDie);

        EventDispatcher.AddListener(EventKey.OnGemChange, Event47OnGemChange);

        EventDispatcher.AddListener(EventKey.ExtractSwordSpells, Event47OnExtractSwordSpells);

        EventDispatcher.AddListener(EventKey.OnBossDie, Event47OnBossDie);

        EventDispatcher.AddListener(EventKey.ClearMapNoKillEnemy, Event47OnClearMapNoKillEnemy);

        EventDispatcher.AddListener(EventKey.ClearMapNoTakingDamage, Event47OnClearMapNoTakingDamage);

        EventDispatcher.AddListener(EventKey.ClearMapNoCollectItem, Event47OnClearMapNoCollectItem);

        EventDispatcher.AddListener(EventKey.OnDoubleJump, Event47OnDoubleJump);
    }

    private void UnRegisterUpdateEvent47()
    {
        EventDispatcher.RemoveListener(EventKey.OnEnemyDie, Event47OnEnemyDie);

        EventDispatcher.RemoveListener(EventKey.OnCoinChange, Event47OnUseCoin);

        EventDispatcher.RemoveListener(EventKey.OnCoinChange, Event47OnGainCoin);

        EventDispatcher.RemoveListener(EventKey.PlayTime, Event47OnPlayTime);

        EventDispatcher.RemoveListener(EventKey.OnWatchVideoReward, Event47OnWatchVideoReward);

        EventDispatcher.RemoveListener(EventKey.OnUseWeaKillEnemy, Event47OnUseWeaKillEnemy);

        EventDispatcher.RemoveListener(EventKey.OnCharacterDie, Event47OnCharacterDie);

        EventDispatcher.RemoveListener(EventKey.OnGemChange, Event47OnGemChange);

        EventDispatcher.RemoveListener(EventKey.ExtractSwordSpells, Event47OnExtractSwordSpells);

        EventDispatcher.RemoveListener(EventKey.OnBossDie, Event47OnBossDie);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoKillEnemy, Event47OnClearMapNoKillEnemy);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoTakingDamage, Event47OnClearMapNoTakingDamage);

        EventDispatcher.RemoveListener(EventKey.ClearMapNoCollectItem, Event47OnClearMapNoCollectItem);

        EventDispatcher.RemoveListener(EventKey.OnDoubleJump, Event47OnDoubleJump);
    }

    private void Event47OnEnemyDie(object obj)
    {
        UpdateMissionEvent47(MissionStats.KillEnemy, 1, obj);
    }

    private void Event47OnUseCoin(object obj)
    {
        UpdateMissionEvent47(MissionStats.UseCoin, (int) obj);
    }

    private void Event47OnGainCoin(object obj)
    {
        UpdateMissionEvent47(MissionStats.GainCoin, (int) obj);
    }

    /// <summary>
    /// The payload is a running total, which the Playtime branches convert into a difference.
    /// </summary>
    private void Event47OnPlayTime(object obj)
    {
        UpdateMissionEvent47(MissionStats.Playtime, (int) obj);
    }

    private void Event47OnWatchVideoReward(object obj)
    {
        UpdateMissionEvent47(MissionStats.WatchVdReward, 1);
    }

    private void Event47OnUseWeaKillEnemy(object obj)
    {
        UpdateMissionEvent47(MissionStats.UseWeaKillE, 1, obj);
    }

    private void Event47OnCharacterDie(object obj)
    {
        UpdateMissionEvent47(MissionStats.Die, 1);
    }

    private void Event47OnGemChange(object obj)
    {
        UpdateMissionEvent47(MissionStats.UseGem, (int) obj);
    }

    private void Event47OnExtractSwordSpells(object obj)
    {
        UpdateMissionEvent47(MissionStats.ExtSpells, (int) obj);
    }

    private void Event47OnBossDie(object obj)
    {
        UpdateMissionEvent47(MissionStats.KillBoss, 1, obj);
    }

    private void Event47OnClearMapNoKillEnemy(object obj)
    {
        UpdateMissionEvent47(MissionStats.ClrWOKillE, 1);
    }

    private void Event47OnClearMapNoTakingDamage(object obj)
    {
        UpdateMissionEvent47(MissionStats.ClrWOTakeDmg, 1);
    }

    private void Event47OnClearMapNoCollectItem(object obj)
    {
        UpdateMissionEvent47(MissionStats.ClrWOCollectItem, 1);
    }

    private void Event47OnDoubleJump(object obj)
    {
        UpdateMissionEvent47(MissionStats.DoubleJump, 1);
    }

    /// <summary>
    /// Applies an event to today's brief only when the brief's group equals the stat. Each stat has
    /// its own filter, then progress is added, completion is recomputed against targetAmount, and
    /// the result is saved.
    /// </summary>
    private void UpdateBrief47Today(MissionStats stats, int amount = 1, object obj = null)
    {
        var briefInfor = GetBrief47Infor(brief47Today.id);
        if (briefInfor == null || briefInfor.group != (int) stats)
        {
            return;
        }

        if (stats == MissionStats.KillEnemy)
        {
            var enemy = obj as Enemy;
            if (enemy == null || enemy.enemyInfo.ID != briefInfor.detail)
            {
                return;
            }
        }
        else if (stats == MissionStats.KillBoss)
        {
            // A Boss payload is matched by info.ID; a plain Enemy payload goes through the check
            // below.
            Boss boss = obj as Boss;
            if (boss == null)
            {
                var enemy = obj as Enemy;
                if (enemy == null || enemy.enemyInfo.ID != "15" || enemy.enemyInfo.ID != briefInfor.detail)
                {
                    return;
                }
            }
            else if (boss.info.ID != briefInfor.detail)
            {
                return;
            }
        }
        else if (stats == MissionStats.UseCoin || stats == MissionStats.UseGem)
        {
            // Only spending counts, and it is made positive; for example, a change of -30 adds 30.
            if (amount >= 0)
            {
                return;
            }

            amount = -amount;
        }
        else if (stats == MissionStats.GainCoin)
        {
            if (amount <= 0)
            {
                return;
            }
        }
        else if (stats == MissionStats.UseWeaKillE)
        {
            // The detail holds a weapon id as integer text, and the payload is the killing
            // weapon's n_Id.
            var wea = GetWeapon(int.Parse(briefInfor.detail));
            if (wea == null || wea.n_Id != (int) obj)
            {
                return;
            }
        }
        else if (stats == MissionStats.Playtime)
        {
            // The payload is total played time, so subtracting current makes the add below set
            // current to that total. For example, current 30 and payload 45 add 15, leaving 45.
            amount -= brief47Today.current;
        }

        brief47Today.current += amount;
        brief47Today.completed = brief47Today.current >= briefInfor.targetAmount;

        EventDispatcher.Dispatch(EventKey.Brief47ProgressChanged, brief47Today.id);
        SaveBrief47Today();
    }

    #endregion

    #region Marathon

    public bool HasMara47Noti
    {
        get
        {
            if (Mara47Simple == null || Mara47Simple.datas.Count == 0)
            {
                return false;
            }

            return Mara47Simple.datas.Exists(x => x.completed && !x.claimed);
        }
    }

    /// <summary>
    /// Login rewards count as claimable for ids below the login day count. Playtime rewards count
    /// when their id is at most the played time from GameManager.
    /// </summary>
    public bool HasLogin47Noti
    {
        get
        {
            if (loginSimple == null || loginSimple.datas.Count == 0 || playTimeSimple == null ||
                playTimeSimple.datas.Count == 0)
            {
                return false;
            }

            return loginSimple.datas.Exists(x => x.id < loginDays && !x.claimed) ||
                   playTimeSimple.datas.Exists(x => x.id <= GameManager.Instance.GetPlayedTime() && !x.claimed);
        }
    }

    #endregion

    #region Login

    public int loginDays => PrefData.LoginDays47;

    /// <summary>
    /// Builds fresh login and playtime trackers from Event47Data when the saved ones are missing or
    /// empty, one entry per mission id, and saves them.
    /// </summary>
    private void LoadLoginEvent47Data()
    {
        loginSimple = JsonUtility.FromJson<Login47Simple>(PrefData.Login47);
        if (loginSimple == null || loginSimple.datas.Count == 0)
        {
            loginSimple = new Login47Simple();
            foreach (var info in Event47Data.dailyMissions)
            {
                loginSimple.datas.Add(new Event47Simple(info.id));
            }

            SaveLogin47();
        }

        playTimeSimple = JsonUtility.FromJson<PlayTime47Simple>(PrefData.Playtime47);
        if (playTimeSimple == null || playTimeSimple.datas.Count == 0)
        {
            playTimeSimple = new PlayTime47Simple();
            foreach (var info in Event47Data.playtimeMissions)
            {
                playTimeSimple.datas.Add(new Event47Simple(info.id));
            }

            SavePlayTime47();
        }
    }

    /// <summary>
    /// Converts Time.time to whole minutes and adds only the minutes gained since the last save.
    /// For example, saves at 150 s and 400 s add 2 and then 4.
    /// </summary>
    public void SavePlayedTime()
    {
        float max = 60;
        var minute = (int) (Time.time / max);
        minute -= savePlayedTime;
        savePlayedTime = (int) (Time.time / max);
        PrefData.PlayedTime47 += minute;
    }

    private void SaveLogin47()
    {
        PrefData.Login47 = JsonUtility.ToJson(loginSimple);
    }

    private void SavePlayTime47()
    {
        PrefData.Playtime47 = JsonUtility.ToJson(playTimeSimple);
    }

    public Event47Simple GetLogin47Simple(int id)
    {
        if (loginSimple == null || loginSimple.datas.Count == 0)
        {
            return null;
        }

        return loginSimple.datas.Find(x => x.id == id);
    }

    public Event47Simple GetPlayTime47Simple(int id)
    {
        if (playTimeSimple == null || playTimeSimple.datas.Count == 0)
        {
            return null;
        }

        return playTimeSimple.datas.Find(x => x.id == id);
    }

    /// <summary>
    /// Marks a login reward claimed and saves. An unknown id only logs an error.
    /// </summary>
    public void ClaimLogin47(int id)
    {
        var data = loginSimple.datas.Find(x => x.id == id);
        if (data == null)
        {
            Debug.LogErrorFormat("Null mission {0}", id);
            return;
        }

        data.claimed = true;
        SaveLogin47();
        EventDispatcher.Dispatch(EventKey.OnClaimEvent47);
    }

    public void ClaimPlayTime47(int id)
    {
        var data = playTimeSimple.datas.Find(x => x.id == id);
        if (data == null)
        {
            Debug.LogErrorFormat("Null mission {0}", id);
            return;
        }

        data.claimed = true;
        SavePlayTime47();
        EventDispatcher.Dispatch(EventKey.OnClaimEvent47);
    }

    private void UpdateLoginDays()
    {
        PrefData.LoginDays47++;
        Debug.Log("Logindays " + loginDays);
    }

    #endregion

    #region Mara

    /// <summary>
    /// Rebuilds the tracker from marathonMissions only when nothing could be read; an empty saved
    /// list is kept.
    /// </summary>
    private void LoadMara47Data()
    {
        Mara47Simple = JsonUtility.FromJson<Mara47Simple>(PrefData.Marathon47);

        if (Mara47Simple == null)
        {
            SetNewMara47();
        }
    }

    private void SetNewMara47()
    {
        Mara47Simple = new Mara47Simple();
        foreach (var info in Event47Data.marathonMissions)
        {
            Mara47Simple.datas.Add(new Prog47Simple(info.id));
        }

        SaveMarathon47();
    }

    public Prog47Simple GetMaraSimple(int id)
    {
        if (Mara47Simple == null || Mara47Simple.datas.Count == 0)
        {
            return null;
        }

        return Mara47Simple.datas.Find(x => x.id == id);
    }

    private void SaveMarathon47()
    {
        PrefData.Marathon47 = JsonUtility.ToJson(Mara47Simple);
    }

    public void ClaimMarathon47(int id)
    {
        var data = Mara47Simple.datas.Find(x => x.id == id);
        if (data == null)
        {
            Sydelio.Common.Logs.LogError("Null Marathon 4-7");
            return;
        }

        data.claimed = true;
        SaveMarathon47();
        EventDispatcher.Dispatch(EventKey.OnClaimEvent47);
    }

    /// <summary>
    /// Every marathon entry whose group matches receives its own copy of the amount. Sign flips and
    /// Playtime differences therefore stay local to that entry. Each matched entry is saved as it
    /// is updated.
    /// </summary>
    private void UpdateMarathon47(MissionStats stats, int amount = 1, object obj = null)
    {
        for (var i = 0; i < Mara47Simple.datas.Count; i++)
        {
            var maraSimple = Mara47Simple.datas[i];
            var progress = amount;
            var maraInfor = Event47Data.marathonMissions.Find(x => x.id == maraSimple.id);

            var isSameMission = maraInfor.group == (int) stats;
            if (!isSameMission)
            {
                continue;
            }

            if (stats == MissionStats.KillEnemy)
            {
                var enemy = obj as Enemy;
                if (enemy == null || enemy.enemyInfo.ID != maraInfor.detail)
                {
                    continue;
                }
            }
            else if (stats == MissionStats.KillBoss)
            {
                Boss boss = obj as Boss;
                if (boss == null)
                {
                    var enemy = obj as Enemy;
                    if (enemy == null)
                    {
                        continue;
                    }

                    if (enemy.enemyInfo.ID != "15" || enemy.enemyInfo.ID != maraInfor.detail)
                    {
                        continue;
                    }
                }
                else
                {
                    if (boss.info.ID != maraInfor.detail)
                    {
                        continue;
                    }
                }
            }
            else if (stats == MissionStats.UseCoin || stats == MissionStats.UseGem)
            {
                if (progress >= 0)
                {
                    continue;
                }

                progress = -progress;
            }
            else if (stats == MissionStats.GainCoin)
            {
                // GainCoin counts only positive changes.
                if (amount <= 0)
                {
                    continue;
                }
            }
            else if (stats == MissionStats.UseWeaKillE)
            {
                var wea = GetWeapon(int.Parse(maraInfor.detail));
                if (wea == null || wea.n_Id != (int) obj)
                {
                    continue;
                }
            }
            else if (stats == MissionStats.Playtime)
            {
                // Turns the running total into a difference, as in UpdateBrief47Today.
                progress -= maraSimple.current;
            }

            maraSimple.current += progress;
            maraSimple.completed = maraSimple.current >= maraInfor.targetAmount;

            EventDispatcher.Dispatch(EventKey.Marathon47ProgressChanged, maraSimple.id);
            SaveMarathon47();
        }
    }

    #endregion

    #region Shop

    /// <summary>
    /// Only items with BuyLimit above 1 get a buy counter. Other items have no record, so
    /// GetShop47BuyTime reports 0 for them.
    /// </summary>
    private void LoadEvent47Shop()
    {
        shop47Simple = JsonUtility.FromJson<Shop47Simple>(PrefData.Shop47);

        if (shop47Simple == null || shop47Simple.datas.Count == 0)
        {
            shop47Simple = new Shop47Simple();
            var datas = Event47ShopData.ShopInfors;
            foreach (var shop in datas)
            {
                if (shop.BuyLimit > 1)
                {
                    shop47Simple.datas.Add(new Shop47SimpleInfor(shop.Id));
                }
            }

            SaveEvent47Shop();
        }
    }

    private void SaveEvent47Shop()
    {
        PrefData.Shop47 = JsonUtility.ToJson(shop47Simple);
    }

    public void BuyItemShop47(int id)
    {
        for (var i = 0; i < shop47Simple.datas.Count; i++)
        {
            Debug.Log(shop47Simple.datas[i].id);
        }

        // Callers pass an id one below the stored one; for example, id 0 targets the record made
        // for shop Id 1. An unknown id is ignored.
        var data = shop47Simple.datas.Find(x => x.id == id + 1);
        if (data == null)
        {
            return;
        }

        data.buyTimes++;
        SaveEvent47Shop();
    }

    /// <summary>
    /// Uses the same plus-one offset as BuyItemShop47, and returns 0 when there is no tracker or no
    /// record.
    /// </summary>
    public int GetShop47BuyTime(int id)
    {
        if (shop47Simple == null || shop47Simple.datas.Count == 0)
        {
            return 0;
        }

        var data = shop47Simple.datas.Find(x => x.id == id + 1);
        if (data == null)
        {
            return 0;
        }

        return data.buyTimes;
    }

    #endregion

    #endregion
}
