/*
 * Keeps the player's character and weapon passive loadouts, saves them as JSON in PrefData, and
 * rebuilds the in-game passive components whenever OnApplyPassive or OnReplayGame fires. Each pack
 * is found by its ID1 and has two extra slots, ID2 and ID3, which UpdatePackPassive* fill. An
 * apply destroys the old components and makes new container GameObjects under this manager. It
 * then adds one component per valid slot, mapping IDs or WeaponPassiveType values to component
 * types, and links each one to the CoolDownPassive widget of the same index. Awake reads
 * GameManager's ButtonController, so that controller must already exist.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PassiveManager : Singleton<PassiveManager> {
    #region CacheToServer

    /// <summary>
    /// Character passive components from the last apply, one per slot that had valid data, in slot
    /// order; HasPassiveChar searches this list.
    /// </summary>
    public List<PassiveComponentBase> PackCharEquiped;

    /// <summary>
    /// Components for sword 1, replaced through the ref parameter of SpawnPassiveWeapon; the
    /// searches null-check each entry.
    /// </summary>
    public List<PassiveComponentBase> PackWeaEquiped1;

    public List<PassiveComponentBase> PackWeaEquiped2;

    /// <summary>
    /// Three UI widgets per owner, where index 0–2 matches pack slots ID1–ID3; Awake fills them and
    /// slots without a passive get Setup(false).
    /// </summary>
    private CoolDownPassive[] cooldownChar, cooldownWea1, cooldownWea2;

    /// <summary>
    /// Containers made on each apply and parented to this manager, so they share its
    /// DontDestroyOnLoad lifetime.
    /// </summary>
    private GameObject passiveCharacter, passiveWea1, passiveWea2;

    [SerializeField]
    private TextMeshProUGUI left, right;

    [SerializeField]
    private TextMeshProUGUI chartext;

    [SerializeField]
    private bool isDoingPassive1;

    public bool IsDoingPassive1
    {
        get { return isDoingPassive1; }
        // True unpauses sword 1's components and pauses sword 2's; false does the reverse, so only
        // one weapon's passives have IsPause cleared.
        set
        {
            if (value)
            {
                DoPausePassive(false, passiveWea1);
                DoPausePassive(true, passiveWea2);
            }
            else
            {
                DoPausePassive(true, passiveWea1);
                DoPausePassive(false, passiveWea2);
            }

            isDoingPassive1 = value;
        }
    }

    private PlayerController player;


    /// <summary>
    /// Sets IsPause only on components attached directly to the container, not on its children; a
    /// null or destroyed container is skipped.
    /// </summary>
    private void DoPausePassive(bool state, GameObject passiveWeapon)
    {
        if (!passiveWeapon) return;
        var booms = passiveWeapon.GetComponents<PassiveComponentBase>();
        foreach (var comp in booms)
        {
            comp.IsPause = state;
        }
    }

    /// <summary>
    /// Loads both caches before the listeners are added, so the first apply finds the packs ready.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);
        LoadPassiveWeaCached();
        LoadPassiveCharacterCached();

        EventDispatcher.AddListener(EventKey.OnApplyPassive, OnApplyPassive);

        EventDispatcher.AddListener(EventKey.OnReplayGame, OnApplyPassive);

        var packPassivePrefab = GameManager.Instance.ButtonController.PackPassiveChar;
        // Character widgets sit directly on children 0–2 of the character pack, so the pack needs
        // at least three children.
        cooldownChar = new CoolDownPassive[]
        {
            packPassivePrefab.GetChild(0).GetComponent<CoolDownPassive>(),
            packPassivePrefab.GetChild(1).GetComponent<CoolDownPassive>(),
            packPassivePrefab.GetChild(2).GetComponent<CoolDownPassive>()
        };

        var parentWea1 = GameManager.Instance.ButtonController.PackPassiveWea1.transform;
        // Weapon widgets are nested one level deeper, on child 0 of each slot object.
        cooldownWea1 = new CoolDownPassive[]
        {
             parentWea1.GetChild(0).GetChild(0).GetComponent<CoolDownPassive>(),
             parentWea1.GetChild(1).GetChild(0).GetComponent<CoolDownPassive>(),
             parentWea1.GetChild(2).GetChild(0).GetComponent<CoolDownPassive>(),
        };
        var parentWea2 = GameManager.Instance.ButtonController.PackPassiveWea2.transform;
        cooldownWea2 = new CoolDownPassive[]
       {
             parentWea2.GetChild(0).GetChild(0).GetComponent<CoolDownPassive>(),
             parentWea2.GetChild(1).GetChild(0).GetComponent<CoolDownPassive>(),
             parentWea2.GetChild(2).GetChild(0).GetComponent<CoolDownPassive>(),
       };
    }

    /// <summary>
    /// Rebuilds the components first and only then sets IsDoingPassive1, so the pause flags land on
    /// the new weapon containers and not on the old ones.
    /// </summary>
    private void OnApplyPassive()
    {
        Debug.Log("<color=#6743643>OnActive Passive</color>");
        OnActivePassiveCharacter();
        OnActivePassiveWeapon();
        GameManager.Instance.ButtonController.PackPassiveWea1.Show();
        GameManager.Instance.ButtonController.PackPassiveWea2.Hide();
        IsDoingPassive1 = true;
    }

    /// <summary>
    /// Removes both listeners added in Awake before the base singleton teardown.
    /// </summary>
    public override void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnApplyPassive, OnApplyPassive);
        EventDispatcher.RemoveListener(EventKey.OnReplayGame, OnApplyPassive);
        base.OnDestroy();
    }

    /// <summary>
    /// Weapon packs saved to PrefData.OwnedPassiveWea by SavePassiveWea.
    /// </summary>
    public ListPackPassiveWeapon PackPassiveWeas;

    public ListPackPassiveCharacter PackPassiveChars;


    /// <summary>
    /// Falls back to a list built from UserWeaponData when the saved data gives null or no packs.
    /// It then makes sure every weapon at level 1 or higher has a pack; level-0 weapons get none.
    /// It saves once at the end, in addition to the save inside each AddPackPassiveWea.
    /// </summary>
    public void LoadPassiveWeaCached()
    {
        PackPassiveWeas = JsonUtility.FromJson<ListPackPassiveWeapon>(PrefData.OwnedPassiveWea);

        if (PackPassiveWeas == null || PackPassiveWeas.Datas.Count == 0)
        {
            PackPassiveWeas = new ListPackPassiveWeapon(DataManager.instance.UserWeaponData);
        }

        var listWeapon = DataManager.instance.UserWeaponData.Datas;
        foreach (var weapon in listWeapon)
        {
            if (weapon.currentLevel < 1)
                continue;
            var packPass = GetPackPassiveWea(weapon.n_Id);
            if (packPass == null)
            {
                AddPackPassiveWea(weapon.n_Id);
            }
        }
        SavePassiveWea();
    }

    public WeaponPackPassive GetPackPassiveWea(int IDWeapon)
    {
        // Returns null when no pack has an ID1 equal to the given ID.
        var packPassive = PackPassiveWeas.Datas.Find(
            x => x.ID1 == IDWeapon);

        return packPassive;
    }

    public void SavePassiveWea()
    {
        PrefData.OwnedPassiveWea = JsonUtility.ToJson(PackPassiveWeas);
    }

    /// <summary>
    /// A passive ID of 0 leaves the pack unchanged. Slot 2 writes ID2, slot 3 writes ID3, and other
    /// slot numbers are ignored; for example, slot 3 with ID 7 sets ID3 to 7. The weapon must
    /// already have a pack, and the save runs in every case.
    /// </summary>
    public void UpdatePackPassiveWea(WeaponInfor weaponInfor, int passive_ID, int slotPosition)
    {
        var packPass = PackPassiveWeas.GetPackPassive(weaponInfor.n_Id);
        if (passive_ID != 0)
        {
            if (slotPosition == 2)
            {
                packPass.ID2 = passive_ID;
            }
            else if (slotPosition == 3)
            {
                packPass.ID3 = passive_ID;
            }
        }
        SavePassiveWea();
    }

    /// <summary>
    /// Adding an ID that already has a pack returns without adding or saving, so no duplicates are
    /// stored.
    /// </summary>
    public void AddPackPassiveWea(int Id)
    {
        var packPass = PackPassiveWeas.GetPackPassive(Id);
        if (packPass != null)
        {
            return;
        }
        PackPassiveWeas.Datas.Add(new WeaponPackPassive(Id));
        SavePassiveWea();
    }

    /// <summary>
    /// Works like LoadPassiveWeaCached but uses UserCharData.ListData and
    /// PrefData.OwnedPassiveChar; characters below level 1 get no pack.
    /// </summary>
    public void LoadPassiveCharacterCached()
    {
        PackPassiveChars = JsonUtility.FromJson<ListPackPassiveCharacter>(PrefData.OwnedPassiveChar);

        if (PackPassiveChars == null || PackPassiveChars.Datas.Count == 0)
        {
            PackPassiveChars = new ListPackPassiveCharacter(DataManager.instance.UserCharData.ListData);
        }

        var listChar = DataManager.instance.UserCharData.ListData.Datas;
        foreach (var character in listChar)
        {
            if (character.currentLevel < 1)
                continue;
            var packPass = GetPackPassiveChar(character.ID);
            if (packPass == null)
            {
                AddPackPassiveChar(character.ID);
            }
        }
        SavePassiveChar();
    }

    public void SavePassiveChar()
    {
        PrefData.OwnedPassiveChar = JsonUtility.ToJson(PackPassiveChars);
    }

    public CharacterPackPassive GetPackPassiveChar(int IDWeapon)
    {
        // Matches the given ID against ID1 and returns null when no pack has it.
        var packPassive = PackPassiveChars.Datas.Find(
            x => x.ID1 == IDWeapon);

        return packPassive;
    }

    /// <summary>
    /// Uses the same slot rules as UpdatePackPassiveWea: ID 0 is ignored, only slots 2 and 3 are
    /// written, and the character must already have a pack.
    /// </summary>
    public void UpdatePackPassiveChar(CharacterInfor charInfor, int IDPassive, int slotPosition)
    {
        var packPass = GetPackPassiveChar(charInfor.ID);
        if (IDPassive != 0)
        {
            if (slotPosition == 2)
            {
                packPass.ID2 = IDPassive;
            }
            else if (slotPosition == 3)
            {
                packPass.ID3 = IDPassive;
            }
        }
        SavePassiveChar();
    }

    /// <summary>
    /// Returns without changes when the character already has a pack.
    /// </summary>
    public void AddPackPassiveChar(int Id)
    {
        var packPass = PackPassiveChars.GetPackPassive(Id);
        if (packPass != null)
        {
            return;
        }
        PackPassiveChars.Datas.Add(new CharacterPackPassive(Id));
        SavePassiveChar();
    }

    /// <summary>
    /// Maps character passive IDs 1–9 to component types; any other ID gives null.
    /// CreativePassiveCharComponent passes the passive data's InitialID here, so these cases must
    /// stay in line with that data.
    /// </summary>
    public Type GetPassiveCharComponent(int IDPassive)
    {
        switch (IDPassive)
        {
            case 1:
                return typeof(MomentOfRageComponent);
            case 2:
                return typeof(GuardiansRageComponent);
            case 3:
                return typeof(EyeOnThePrizeComponent);
            case 4:
                return typeof(KachingComponent);
            case 5:
                return typeof(DoubleJumpComponent);
            case 6:
                return typeof(TimeCritComponent);
            case 7:
                return typeof(SparkleComponent);
            case 8:
                return typeof(RiseComponent);
            case 9:
                return typeof(FrostyStrikeComponent);
        }
        return null;
    }

    /// <summary>
    /// Maps each listed WeaponPassiveType to its component type; any type not listed gives null.
    /// </summary>
    public Type GetPassiveWeaponComponent(WeaponPassiveType type)
    {
        switch (type)
        {
            case WeaponPassiveType.BasicOne:
                return typeof(BasicOneComponent);
            case WeaponPassiveType.TrinityPower:
                return typeof(TrinityPowerComponent);
            case WeaponPassiveType.SharpBlade:
                return typeof(SharpBladeComponent);
            case WeaponPassiveType.Attacking:
                return typeof(AttackingComponent);
            case WeaponPassiveType.BiggerOne:
                return typeof(BiggerOneComponent);
            case WeaponPassiveType.GoldenBoomerang:
                return typeof(GoldenBoomnerangComponent);
            case WeaponPassiveType.BurnItAll:
                return typeof(BurnItAllComponent);
            case WeaponPassiveType.Freeze:
                return typeof(FreezeComponent);
            case WeaponPassiveType.CritBoy:
                return typeof(CritBoyComponent);
            case WeaponPassiveType.GreedSword:
                return typeof(GreedSwordComponent);
            case WeaponPassiveType.Warmog:
                return typeof(WarmogComponent);
            case WeaponPassiveType.DeathScythe:
                return typeof(DeathScytheComponent);
            case WeaponPassiveType.ChristmasGift:
                return typeof(ChristmasGiftComponent);
            case WeaponPassiveType.BigHammer:
                return typeof(BigHammerComponent);
            case WeaponPassiveType.AmazingBoard:
                return typeof(AmazingBoardComponent);
        }
        return null;
    }

    /// <summary>
    /// Searches only the components from the last character apply, not the saved packs.
    /// </summary>
    public bool HasPassiveChar(CharacterPassiveType passiveType)
    {
        foreach (var comp in PackCharEquiped)
        {
            if (comp.CharType == passiveType)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Checks sword 1's components before sword 2's.
    /// </summary>
    public bool HasPassiveWeapon(WeaponPassiveType passiveType)
    {
        foreach (var comp in PackWeaEquiped1)
        {
            if (comp != null && comp.WeaType == passiveType)
                return true;
        }
        foreach (var comp in PackWeaEquiped2)
        {
            if (comp != null && comp.WeaType == passiveType)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first match, so sword 1's component wins when both swords hold the same type.
    /// </summary>
    public PassiveComponentBase GetPassiveWeapon(WeaponPassiveType passiveType)
    {
        foreach (var comp in PackWeaEquiped1)
        {
            if (comp != null && comp.WeaType == passiveType)
                return comp;
        }
        foreach (var comp in PackWeaEquiped2)
        {
            if (comp != null && comp.WeaType == passiveType)
                return comp;
        }
        return null;
    }

    /// <summary>
    /// True when the ID appears in the ID2 or ID3 slot of any character pack; ID1 is not checked.
    /// </summary>
    public bool IsCharLostPassive(int IDChar)
    {
        var list = PackPassiveChars.Datas;
        foreach (var pack in list)
        {
            if (pack.ID2 == IDChar || pack.ID3 == IDChar)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives false when there is no pack; otherwise true if either extra slot holds a positive ID.
    /// </summary>
    public bool IsCharHasOtherPassive(int IDWeapon)
    {
        CharacterPackPassive pack = GetPackPassiveChar(IDWeapon);
        if (pack == null) return false;

        return (pack.ID2 > 0 || pack.ID3 > 0);
    }

    /// <summary>
    /// Counts owned characters whose ID is in no pack's extra slot. For example, with three owned
    /// characters and one of their IDs in another pack's ID3, the result is 2.
    /// </summary>
    public int CharacterDontLostPassiveCount()
    {
        int count = 0;
        var list = DataManager.instance.UserCharData.ListData.Datas;
        foreach (var weapon in list)
        {
            if (IsCharLostPassive(weapon.ID) || !weapon.IsOwn)
                continue;
            count++;
        }
        return count;
    }

    /// <summary>
    /// Same as IsCharLostPassive, but for weapon packs.
    /// </summary>
    public bool IsWeaLostPassive(int IDWeapon)
    {
        var list = PackPassiveWeas.Datas;
        foreach (var pack in list)
        {
            if (pack.ID2 == IDWeapon || pack.ID3 == IDWeapon)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsWeaHasOtherPassive(int IDWeapon)
    {
        WeaponPackPassive pack = GetPackPassiveWea(IDWeapon);
        if (pack == null) return false;

        return (pack.ID2 > 0 || pack.ID3 > 0);
    }

    /// <summary>
    /// Counts owned weapons whose ID sits in no weapon pack's ID2 or ID3.
    /// </summary>
    public int WeaponDontLostPassiveCount()
    {
        int count = 0;
        var list = DataManager.instance.UserWeaponData.Datas;
        foreach (var weapon in list)
        {
            if (IsWeaLostPassive(weapon.n_Id) || !weapon.IsOwn)
                continue;
            count++;
        }
        return count;
    }

    /// <summary>
    /// DestroyImmediate removes the tracked components at once, before the lists are cleared. The
    /// deferred Destroy then catches any passive components still under the containers. The
    /// container objects themselves are kept.
    /// </summary>
    public void DestroyPassive()
    {
        for (int i = 0; i < PackCharEquiped.Count; i++)
        {
            DestroyImmediate(PackCharEquiped[i]);
        }
        for (var i = 0; i < PackWeaEquiped1.Count; i++)
        {
            DestroyImmediate(PackWeaEquiped1[i]);
        }
        for (var i = 0; i < PackWeaEquiped2.Count; i++)
        {
            DestroyImmediate(PackWeaEquiped2[i]);
        }
        PackCharEquiped.Clear();
        PackWeaEquiped1.Clear();
        PackWeaEquiped2.Clear();
        DestroyEachPassive(passiveCharacter);
        DestroyEachPassive(passiveWea1);
        DestroyEachPassive(passiveWea2);
    }

    /// <summary>
    /// GetComponentsInChildren also returns components on the container itself, not only on its
    /// children.
    /// </summary>
    private void DestroyEachPassive(GameObject container)
    {
        if (container == null) return;
        foreach (var item in container.GetComponentsInChildren<PassiveComponentBase>())
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Strips every passive component from the player object and every tracked character component
    /// right away. If the current character has no pack, it turns off all three character widgets
    /// and returns before any new container is made.
    /// </summary>
    private void OnActivePassiveCharacter()
    {
        var countPass = PlayerController.Instance.gameObject.GetComponents<PassiveComponentBase>();
        foreach (var item in countPass)
        {
            DestroyImmediate(item);
        }

        for (int i = 0; i < PackCharEquiped.Count; i++)
        {
            DestroyImmediate(PackCharEquiped[i]);
        }

        var charPass = PackPassiveChars.GetPackPassive(PrefData.CurrentCharacter);
        if (charPass == null)
        {
            cooldownChar[0].Setup(false);
            cooldownChar[1].Setup(false);
            cooldownChar[2].Setup(false);
            return;
        }
        var passive1 = DataManager.instance.UserCharData.GetPassiveCharacter(charPass.ID1);
        var passive2 = DataManager.instance.UserCharData.GetPassiveCharacter(charPass.ID2);
        var passive3 = DataManager.instance.UserCharData.GetPassiveCharacter(charPass.ID3);

        // Replaces the list whose entries were just destroyed; CreativePassiveCharComponent fills
        // it again.
        PackCharEquiped = new List<PassiveComponentBase>();


        // The old container's components are destroyed at the end of the frame, but the new
        // container is made and filled now.
        if (passiveCharacter != null)
        {
            var components = passiveCharacter.GetComponents<PassiveComponentBase>();
            if (components != null && components.Length > 0)
            {
                foreach (var comp in components)
                {
                    Destroy(comp);
                }
            }
            Destroy(passiveCharacter);
        }

        passiveCharacter = new GameObject("PassiveCharacter");
        passiveCharacter.transform.SetParent(transform);
        CreativePassiveCharComponent(passive1, 0, passiveCharacter);
        CreativePassiveCharComponent(passive2, 1, passiveCharacter);
        CreativePassiveCharComponent(passive3, 2, passiveCharacter);
    }

    /// <summary>
    /// A slot is turned off when its data is missing or its owning character (InitialID) is below
    /// level 1. Otherwise it shows the icon, adds the mapped component, records it, and passes the
    /// widget's StartCoolDown and SetFillAmout as callbacks, so the component drives its own
    /// cooldown display.
    /// </summary>
    private void CreativePassiveCharComponent(PassiveCharacterDataBase dataBase, int index, GameObject passiveContainer)
    {
        if (dataBase == null || DataManager.instance.UserCharData.GetCharacter(dataBase.InitialID).currentLevel < 1)
        {
            Debug.Log($"deactive : {index}");
            cooldownChar[index].Setup(false);
            return;
        }

        var sprite = Global.Instance.SpriteCache.GetPassiveCharacterInGameSprite(dataBase.ImgName);
        var cooldown = cooldownChar[index];

        Debug.Log("active : " + dataBase.Name);
        cooldown.Setup(true);
        cooldown.SetImage(sprite);
        cooldown.gameObject.SetActive(true);

        var type = GetPassiveCharComponent(dataBase.InitialID);
        var comp = passiveContainer.AddComponent(type) as PassiveComponentBase;
        PackCharEquiped.Add(comp);
        comp.Init(cooldown.StartCoolDown,
            cooldown.SetFillAmout);
    }

    /// <summary>
    /// Destroys both old weapon containers and their components, then rebuilds sword 1 and sword 2
    /// in that order.
    /// </summary>
    private void OnActivePassiveWeapon()
    {
        if (passiveWea1 != null)
        {
            var components = passiveWea1.GetComponents<PassiveComponentBase>();
            if (components != null && components.Length > 0)
            {
                foreach (var comp in components)
                {
                    Destroy(comp);
                }
            }
            Destroy(passiveWea1);
        }

        if (passiveWea2 != null)
        {
            var components = passiveWea2.GetComponents<PassiveComponentBase>();
            if (components != null && components.Length > 0)
            {
                foreach (var comp in components)
                {
                    Destroy(comp);
                }
            }
            Destroy(passiveWea2);
        }

        SpawnPassiveWeapon(1, ref PackWeaEquiped1, ref passiveWea1);

        SpawnPassiveWeapon(2, ref PackWeaEquiped2, ref passiveWea2);
    }

    /// <summary>
    /// Kind 1 reads CurrentSword1 and any other value reads CurrentSword2. The ref parameters let
    /// the new list and container replace the caller's fields. When the sword has no pack, its
    /// three widgets are turned off and the list and container fields keep their old references.
    /// </summary>
    private void SpawnPassiveWeapon(int kind, ref List<PassiveComponentBase> list, ref GameObject passiveContainer)
    {
        var packPassive = PackPassiveWeas.GetPackPassive(kind == 1 ? DataManager.instance.CurrentSword1.n_Id : DataManager.instance.CurrentSword2.n_Id);
        if (packPassive == null)
        {
            var cooldown = kind == 1 ? cooldownWea1 : cooldownWea2;
            cooldown[0].Setup(false);
            cooldown[1].Setup(false);
            cooldown[2].Setup(false);
            return;
        }
        if (passiveContainer)
        {
            Destroy(passiveContainer);
        }

        passiveContainer = new GameObject("PassiveWeapon" + kind);
        passiveContainer.transform.SetParent(transform);

        list = new List<PassiveComponentBase>();

        var passive1 = DataManager.instance.UserWeaponData.GetPassiveWeapon(packPassive.ID1);
        var passive2 = DataManager.instance.UserWeaponData.GetPassiveWeapon(packPassive.ID2);
        var passive3 = DataManager.instance.UserWeaponData.GetPassiveWeapon(packPassive.ID3);

        CreativePassiveWeaponComponent(passive1, 0, kind, ref list, passiveContainer);
        CreativePassiveWeaponComponent(passive2, 1, kind, ref list, passiveContainer);
        CreativePassiveWeaponComponent(passive3, 2, kind, ref list, passiveContainer);
    }

    /// <summary>
    /// Uses the same level check as for characters, through GetWeapon(InitialID). Init also gets
    /// kind, so the component knows which sword it serves.
    /// </summary>
    private void CreativePassiveWeaponComponent(PassiveWeaponDataBase dataBase, int index, int kind,
        ref List<PassiveComponentBase> list, GameObject passiveContainer)
    {
        if (dataBase == null || DataManager.instance.UserWeaponData.GetWeapon(dataBase.InitialID).currentLevel < 1)
        {
            var cooldowns = kind == 1 ? cooldownWea1 : cooldownWea2;
            cooldowns[index].Setup(false);
            return;
        }

        var type = GetPassiveWeaponComponent(dataBase.Type);
        var comp = passiveContainer.AddComponent(type) as PassiveComponentBase;
        list.Add(comp);

        var cool = kind == 1 ? cooldownWea1 : cooldownWea2;
        var cooldown = cool[index];

        var sprite = Global.Instance.SpriteCache.GetPassiveSwordIngameSprite(dataBase.ImgName);
        cooldown.Setup(true);
        cooldown.SetImage(sprite);
        cooldown.gameObject.SetActive(true);
        comp.Init(kind, cooldown.StartCoolDown, cooldown.SetFillAmout);
    }
    #endregion
}
