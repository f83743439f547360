/*
 * An inspector-filled asset holding prefab and material references for UI, characters, pets,
 * enemies, items and effects. Character and pet lookups build a name from a prefix, an id and a
 * skin id, then search the matching array by GameObject name. When nothing matches, they log an
 * error and fall back to the array's first element. The spawn helpers place the chosen prefab
 * under a container and reset its local scale and position, and the Update variants clear the
 * container first. InitPoolPrefab pre-creates pools for the UI character and pet prefabs.
 */
using System;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabCache", menuName = "GameCache/PrefabCache")]
public class PrefabCache : ScriptableObject
{
    #region Canvas UI

    [Header("================= UI Menu ================")]

    [Header("UI Canvas/Panel Prefabs")]
    public GameObject GiftCodeRewardPopup;
    public GameObject OpenChestPopup;
    public GameObject CanvasIntro;
    public GameObject DebugLogPanel;

    [Header("UI Popup Prefabs")]
    public GameObject NotificationText;
    public GameObject NewsPopup;
    public GameObject ChestInfoPopup;
    public GameObject AddingMaterialPopup;

    [Space(10)]

    [Header("================= Ingame ================")]

    [Header("Character Skin Prefabs")]
    public GameObject Character;
    public GameObject[] CharacterUI;
    public GameObject[] CharacterIngame;
    public GameObject[] CharacterSkinsEF; //Effect in select character canvas, because we have two animator.

    [Header("Pet Skin Prefabs")]
    public GameObject[] PetInGame;
    public GameObject[] PetUI;

    [Header("Player Effect Prefabs")]
    public GameObject PlayerMaxHP;
    public GameObject EffectFire;
    public GameObject PlayerDamageTextEffect;
    public GameObject PlayerHealTextEffect;
    public GameObject PlayerJumpDownEffect;
    public GameObject PlayerJumpUpEffect;
    public GameObject PlayerRunEffect;

    [Header("Enemies Prefabs")]
    public GameObject EnemySpawner;
    public GameObject EnemySeed;
    public GameObject[] Enemies;
    public GameObject[] Bosses;

    [Header("Enemy Weapon Prefabs")]
    public GameObject EnemyBullet;
    public GameObject Enemy32Bullet;
    
    [Header("Enemy Effect Prefabs")]
    public GameObject S18EnemyEffect;
    public GameObject EnemyDamageTextEffect;
    public GameObject EnemyDamageCritTextEffect;
    public GameObject EnemyDamagePassiveTextEffect;

    [Header("Item InGame")]
    public GameObject[] Backgrounds;

    [Header("Chest Prefabs")]
    public GameObject WoodChest;
    public GameObject IronChest;
    public GameObject GoldChest;

    public GameObject Grass;
    public GameObject GrassPlaform;
    public GameObject AutoHideCloudPlaform;
    public GameObject MoveableCloudPlaform;
    public GameObject[] Golds;
    public GameObject[] Chests;
    public GameObject[] Barrels;
    public GameObject[] Gates;
    public GameObject ItemFinishGate;
    public GameObject ChangeAreaGate;

    #endregion

    #region Material
    [Header("Material")]
    public Material FontClashRegularBlueType;
    public Material FontClashRegularBlueTypeOff;
    #endregion

    #region Mode Prefabs
    [Space(10)]
    [Header("================= Mode Prefabs ================")]

    [Header("Minimode Prefabs")]
    public GameObject HowToPlayPopupMiniModeCuisine;
    public GameObject HowToPlayPopupMiniModeFrosty;
    public GameObject HowToPlayPopupMiniModeSky;

    public GameObject MinimodeTarget1;
    public GameObject MinimodeTarget2;
    public GameObject MinimodeTarget3;


    [Header("Buff-Debuff Prefabs")]
    public GameObject IceDebuff;
    public GameObject BurnDebuff;
    public GameObject BleedingDebuff;

    public GameObject ImmortalEf;
    public GameObject LightingEf;
    public GameObject TritityEf;
    public GameObject ShieldEf;

    [Header("Effect")]
    public GameObject CraftParticle;
    #endregion

    [Header("Material")]
    public Material GrayMaterial;
    public Material GlowMaterial;

    /// <summary>
    /// Creates a pool of 4 for each character UI prefab and 1 for each pet UI prefab, using the
    /// CreatePool extension.
    /// </summary>
    public void InitPoolPrefab()
    {
        for (int i = 0; i < CharacterUI.Length; i++)
        {
            CharacterUI[i].CreatePool(4);
        }
        for (int i = 0; i < PetUI.Length; i++)
        {
            PetUI[i].CreatePool(1);
        }

    }

    /// <summary>
    /// Array.Find returns the first entry whose name equals id exactly, or null if none does. Every
    /// entry's name is read, so each one must be assigned.
    /// </summary>
    public GameObject GetPrefab(GameObject[] list, string id)
    {
        return Array.Find(list, i => i.name.Equals(id));
    }

    public GameObject GetCharacterUI(int cid, int sid = -1)
    {
        // Skin ids below 1, including the default of -1, are treated as skin 1.
        if (sid < 1)
        {
            sid = 1;
        }
        // For example, cid 3 with sid -1 searches for "CharacterUI3_1".
        GameObject prefab = GetPrefab(CharacterUI, string.Format("CharacterUI{0}_{1}", cid, sid));
        if (prefab != null)
        {
            return prefab;
        }
        
        Logs.LogError(string.Format("Cannot find CharacterUI{0}_{1}. Return Default",cid,sid));
        // This is the fallback when no name matches, so an empty array throws here instead of
        // returning.
        return CharacterUI[0];
    }

    public GameObject GetCharacterIngame(int cid, int sid = -1)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetPrefab(CharacterIngame, string.Format("CharacterIngame{0}_{1}", cid, sid));
        if (prefab != null)
        {
            return prefab;
        }

        Logs.LogError(string.Format("Cannot find CharacterIngame{0}_{1}. Return Default", cid, sid));
        return CharacterIngame[0];
    }

    /// <summary>
    /// Replaces whatever the container holds with one character UI instance, optionally renamed.
    /// </summary>
    public void UpdateCharacterUI(Transform container, int cid, int sid = -1, string name = null)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetCharacterUI(cid,sid);
        // Clearing first leaves the new instance as the only child.
        container.ClearChilds();
        GameObject go = prefab.Spawn(container);
        if (!string.IsNullOrEmpty(name))
        {
            go.name = name;
        }

        // Resetting the local transform puts the instance at the container's origin at unit scale.
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Unlike UpdateCharacterUI, this keeps the existing children and returns the new instance.
    /// </summary>
    public GameObject SpawnCharacterUI(Transform container, int cid, int sid = -1, string name = null)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetCharacterUI(cid, sid);
        GameObject go = prefab.Spawn(container);
        if (!string.IsNullOrEmpty(name))
        {
            go.name = name;
        }

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        return go;
    }

    /// <summary>
    /// Same as SpawnCharacterUI, but it looks up the prefab with GetPetUI.
    /// </summary>
    public GameObject SpawnPetUI(Transform container, int pid, int sid = -1, string name = null)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetPetUI(pid, sid);
        GameObject go = prefab.Spawn(container);
        if (!string.IsNullOrEmpty(name))
        {
            go.name = name;
        }

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        return go;
    }

    /// <summary>
    /// The in-game variant clears the container and spawns without renaming the instance.
    /// </summary>
    public void UpdateCharacterIngame(Transform container, int cid, int sid = -1)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetCharacterIngame(cid, sid);
        container.ClearChilds();
        GameObject go = prefab.Spawn(container);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

    }

    public GameObject GetPetIngame(int pid, int sid)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        // The name uses "Ingame" with a lowercase g, so pid 2 with sid 0 searches for
        // "PetIngame2_1".
        GameObject prefab = GetPrefab(PetInGame, string.Format("PetIngame{0}_{1}", pid, sid));
        if (prefab != null)
        {
            return prefab;
        }

        Logs.LogError(string.Format("Cannot find PetIngame{0}_{1}. Return Default", pid, sid));
        return PetInGame[0];
    }

    /// <summary>
    /// Replaces the container's contents with the in-game pet prefab found by GetPetIngame.
    /// </summary>
    public void UpdatePetIngame(Transform container, int pid, int sid)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetPetIngame(pid,sid);
        container.ClearChilds();
        GameObject go = prefab.Spawn(container);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

    }

    public GameObject GetPetUI(int pid, int sid)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        // For example, pid 4 with sid 2 searches for "PetUI4_2", and a miss returns PetUI[0].
        GameObject prefab = GetPrefab(PetUI, string.Format("PetUI{0}_{1}", pid, sid));
        if (prefab != null)
        {
            return prefab;
        }

        Logs.LogError(string.Format("Cannot find PetUI{0}_{1}. Return Default", pid, sid));
        return PetUI[0];
    }

    /// <summary>
    /// Unlike the other Update helpers, this one returns the spawned instance.
    /// </summary>
    public GameObject UpdatePetUI(Transform container, int pid, int sid)
    {
        if (sid < 1)
        {
            sid = 1;
        }
        GameObject prefab = GetPetUI(pid, sid);
        container.ClearChilds();
        GameObject go = prefab.Spawn(container);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// The value is clamped into the range 0 to 1 before use, so 1.7 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public Material GetMaterialColor(float value)
    {
        value = Mathf.Clamp(value, 0f, 1f);
        // Working on a copy leaves the shared GrayMaterial unchanged, and each call creates a new
        // Material.
        Material m = Instantiate(GrayMaterial);
        m.SetFloat("_EffectAmount", value);
        return m;
    }
}
