/*
 * Scene-wide singleton that turns kills, boss deaths, barrels and in-game rewards into pickups. It
 * rolls drop chances with GetDecision, looks up material data through DataManager, and spawns
 * coin, candy, potion, material, chest and enemy prefabs under its own transform, except mini-mode
 * targets, which go under the caller's parent. Coin totals are split into bronze, silver and gold
 * counts by GetCoinValues before SpawnCoinWith creates them. Every material path ends in
 * SpawnBaseMaterial, which initialises each pickup's DropItem with its material info. DropRewards
 * reads a RewardSetting to drop either every flagged reward or just one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DropItemSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake; callers reach the drop system through this.
    /// </summary>
    public static DropItemSystem Instance { get; private set; }

    [SerializeField]
    private GameObject _bronzeCoinPrefab;
    [SerializeField]
    private GameObject _silverCoinPrefab;
    [SerializeField]
    private GameObject _goldCoinPrefab;
    [SerializeField]
    private GameObject _baseMaterialPrefab;
    [SerializeField]
    private GameObject _hpNormalPrefab;
    [SerializeField]
    private GameObject _hpMaxPrefab;
    [SerializeField]
    private GameObject _candyPrefab;

    #region UNITY CALLBACK

    /// <summary>
    /// The first instance claims Instance; any later copy destroys its whole GameObject at once, so
    /// only one stays registered.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    #endregion

    /// <summary>
    /// Targets the children of this transform, where every spawn method except DropMiniTarget
    /// parents its drops.
    /// </summary>
    public void ClearSpawnedMaterials()
    {
        transform.ClearChilds();
    }

    /// <summary>
    /// The potion appears one unit above the given point.
    /// </summary>
    public void DropHPPotion(Vector3 position)
    {
        _hpNormalPrefab.Spawn(transform, new Vector3(position.x, position.y + 1, position.z));
    }

    /// <summary>
    /// Creates every prefab in _enemies once, one unit above the position. It uses Instantiate
    /// rather than Spawn and parents each copy here.
    /// </summary>
    private void DropEnemies(Vector3 position, RewardSetting rewardSetting)
    {
        foreach (var enemy in rewardSetting._enemies)
        {
            var spawnPos = new Vector3(position.x, position.y + 1, position.z);
            var go = Instantiate(enemy, spawnPos, Quaternion.identity);
            go.transform.parent = transform;
        }
    }

    /// <summary>
    /// Spawns 2.5 units above the boss and tries entries from the highest DropRates down. Each
    /// entry is rolled independently, so several can drop, and unknown MaterialIds are skipped.
    /// Random.Range excludes its int maximum, so the +1 makes Quantity inclusive: QuantityMin 1 and
    /// Quantity 3 yield 1, 2 or 3 items.
    /// </summary>
    public void DropMaterials(Boss boss)
    {
        var p = boss.transform.position;
        var pos = new Vector3(p.x, boss.transform.position.y + 2.5f, boss.transform.position.z);
        foreach (var matInfo in boss.DropInfo.OrderByDescending(d => d.DropRates))
        {
            if (!matInfo.DropRates.GetDecision()) continue;
            var materialInforData = DataManager.instance.GetMaterial(matInfo.MaterialId);
            if (materialInforData == null)
            {
                continue;
            }
            SpawnBaseMaterial(pos, UnityEngine.Random.Range(matInfo.QuantityMin, matInfo.Quantity + 1),
                materialInforData);
        }
    }

    /// <summary>
    /// Rolls each entry the same way as the boss overload, but in list order and one unit above the
    /// position.
    /// </summary>
    public void DropMaterials(Vector3 position, List<MaterialDropInfo> materialInfo)
    {
        var pos = new Vector3(position.x, position.y + 1, position.z);
        foreach (var matInfo in materialInfo)
        {
            if (!matInfo.DropRates.GetDecision()) continue;
            var materialInforData = DataManager.instance.GetMaterial(matInfo.MaterialId);
            if (materialInforData == null)
            {
                continue;
            }
            SpawnBaseMaterial(pos, UnityEngine.Random.Range(matInfo.QuantityMin, matInfo.Quantity + 1),
                materialInforData);
        }
    }

    /// <summary>
    /// The chance is itself random: an integer from DropRate to DropRateMax inclusive is drawn,
    /// cast to float and rolled. For example, 10 and 20 give a rate between 10 and 20. On success,
    /// amount items spawn unchanged; an unknown id returns without spawning.
    /// </summary>
    public void DropEventXMaterial(Vector3 position, string mID, int amount)
    {
        var pos = new Vector3(position.x, position.y + 1, position.z);
        var materialInforData1 = DataManager.instance.GetMaterial(mID);
        if (materialInforData1 == null)
        {
            return;
        }

        if (
            !((float) UnityEngine.Random.Range(materialInforData1.DropRate, materialInforData1.DropRateMax + 1))
                .GetDecision())
        {
            return;
        }
        var materialInforData = DataManager.instance.GetMaterial(mID);
        if (materialInforData == null)
        {
            return;
        }
        SpawnBaseMaterial(pos, amount, materialInforData);
    }

    /// <summary>
    /// Each DropItem prefab is rolled against its own _info.DropRate. Items that pass are
    /// instantiated one unit above target, parented here and renamed to _info.Name.
    /// </summary>
    public void DropMaterials(Transform target, DropItem[] dropItems)
    {
        foreach (var drop in dropItems)
        {
            if (!((float) drop._info.DropRate).GetDecision()) continue;
            var pos = new Vector3(target.position.x, target.position.y + 1, target.position.z);
            var item = Instantiate(drop, pos, Quaternion.identity);
            item.transform.parent = transform;
            item.name = drop._info.Name;
        }
    }

    /// <summary>
    /// rates[i] pairs with dropItems[i], so rates must be at least as long as dropItems or indexing
    /// throws.
    /// </summary>
    public void DropMaterials(Transform target, DropItem[] dropItems, float[] rates)
    {
        for (var i = 0; i < dropItems.Length; i++)
        {
            var drop = dropItems[i];
            if (!rates[i].GetDecision()) continue;
            var pos = new Vector3(target.position.x, target.position.y + 1, target.position.z);
            var item = Instantiate(drop, pos, Quaternion.identity);
            item.transform.parent = transform;
            item.name = drop._info.Name;
        }
    }

    /// <summary>
    /// Reuses the base-material prefab but initialises it with a mini-mode target and places it
    /// under the caller's parent.
    /// </summary>
    public void DropMiniTarget(MiniModeTargetItem type, Transform parent, Vector2 position)
    {
        var item = _baseMaterialPrefab.Spawn(parent, position);
        item.GetComponent<DropItem>().Init(type);
    }

    /// <summary>
    /// Barrel material roll. The P tier is rolled _pMaterialAmount times, one item per success. S,
    /// A and B each get one roll that drops their whole amount, picked for PrefData.CurrentZone.
    /// isSMat forces the S drop and returns right after it, skipping A and B.
    /// </summary>
    private void DropMaterials(Vector3 position, RewardSetting rewardSetting, bool isSMat = false)
    {
        var pos = new Vector3(position.x, position.y + 1, position.z);
        var dataManager = DataManager.instance;
        var layerZone = PrefData.CurrentZone;
        // For example, _pMaterialAmount 3 gives between zero and three P materials.
        for (var i = 0; i < rewardSetting._pMaterialAmount; i++)
        {
            if (rewardSetting._pMaterialRate.GetDecision())
            {
                SpawnBaseMaterial(pos, 1, dataManager.GetRandomPMaterial(1));
            }
        }

        if (isSMat || rewardSetting._sMaterialRate.GetDecision())
        {
            SpawnBaseMaterial(pos, rewardSetting._sMaterialAmount, dataManager.GetRandomSMaterial(1, layerZone));
            if (isSMat)
            {
                return;
            }
        }

        if (rewardSetting._aMaterialRate.GetDecision())
        {
            SpawnBaseMaterial(pos, rewardSetting._aMaterialAmount, dataManager.GetRandomAMaterial(1, layerZone));
        }

        if (rewardSetting._BMaterialRate.GetDecision())
        {
            SpawnBaseMaterial(pos, rewardSetting._bMaterialAmount, dataManager.GetRandomBMaterial(1, layerZone));
        }
    }

    /// <summary>
    /// info must be non-null because its Id is logged first. Then amount copies appear at the same
    /// point, each initialised with info; zero or a negative amount spawns nothing.
    /// </summary>
    private void SpawnBaseMaterial(Vector3 spawnPos, int amount, MaterialInfor info)
    {
        Utilities.Log(info.Id);
        for (var i = 0; i < amount; i++)
        {
            var item = _baseMaterialPrefab.Spawn(transform, spawnPos);
            item.GetComponent<DropItem>().Init(info);
        }
    }

    /// <summary>
    /// The coin total comes from RewardSetting.CoinValue.
    /// </summary>
    private void DropCoins(Vector3 position, RewardSetting rewardSetting)
    {
        SpawnCoin(position, rewardSetting.CoinValue());
    }

    /// <summary>
    /// Splits value into denominations, then spawns them.
    /// </summary>
    public void SpawnCoin(Vector3 position, int value)
    {
        var info = GetCoinValues(value);
        SpawnCoinWith(position, info);
    }

    /// <summary>
    /// GetCoinValues only produces bronze, silver and gold keys, and each spawns its count one unit
    /// above position. PLATINUM and CRYSTAL spawn a single bronze coin whatever the count; any
    /// other key throws ArgumentOutOfRangeException.
    /// </summary>
    private void SpawnCoinWith(Vector3 position, Dictionary<CoinType, int> data)
    {
        foreach (var kvp in data)
        {
            switch (kvp.Key)
            {
                case CoinType.BRONZE:
                    for (int i = 0; i < kvp.Value; i++)
                    {
                        _bronzeCoinPrefab.Spawn(transform, position + Vector3.up);
                    }
                    break;
                case CoinType.SILVER:
                    for (int i = 0; i < kvp.Value; i++)
                    {
                        _silverCoinPrefab.Spawn(transform, position + Vector3.up);
                    }
                    break;
                case CoinType.GOLD:
                    for (int i = 0; i < kvp.Value; i++)
                    {
                        _goldCoinPrefab.Spawn(transform, position + Vector3.up);
                    }
                    break;
                case CoinType.PLATINUM:
                    _bronzeCoinPrefab.Spawn(transform, position + Vector3.up);
                    break;
                case CoinType.CRYSTAL:
                    _bronzeCoinPrefab.Spawn(transform, position + Vector3.up);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Uses only the first entry, and First throws InvalidOperationException on an empty
    /// dictionary. It spawns Value coins half a unit above target and flags each as a bonus coin.
    /// Other coin types leave prefab null, so the loop runs but spawns nothing.
    /// </summary>
    public void SpawnBonusCoin(Transform target, Dictionary<CoinType, int> data)
    {
        var info = data.First();
        var spawnPos = new Vector3(0f, 0.5f, 0f);
        for (var i = 0; i < info.Value; i++)
        {
            GameObject prefab = null;
            switch (info.Key)
            {
                case CoinType.BRONZE:
                    prefab = _bronzeCoinPrefab;
                    break;
                case CoinType.SILVER:
                    prefab = _silverCoinPrefab;
                    break;
                case CoinType.GOLD:
                    prefab = _goldCoinPrefab;
                    break;
            }

            if (prefab)
            {
                // Spawn returns the new instance, which replaces prefab only for this iteration
                // because prefab is reset to null at the top of the loop.
                prefab = prefab.Spawn(transform, target.position + spawnPos);
                var item = prefab.GetComponent<CoinItem>();
                item.IsBonusCoin = true;
            }
        }
    }

    /// <summary>
    /// Uses the boss's current-mode coin value plus bonus, spawned half a unit up; SpawnCoinWith
    /// then adds another unit.
    /// </summary>
    public void SpawnCoin(Boss boss, int bonus)
    {
        SpawnCoin(boss.transform.position + new Vector3(0f, 0.5f, 0f), boss.info.CurrentMode.CoinValue + bonus);
    }

    /// <summary>
    /// E0 enemies drop exactly one bronze coin, ignoring bonus and the new-drop arguments. Other
    /// enemies use newCoinValue when useNewDrop is set, otherwise their current-mode value, plus
    /// bonus. For example, a value of 20 with bonus 5 gives 25, split by GetCoinValues.
    /// </summary>
    public void SpawnCoin(Enemy enemy, int bonus, bool useNewDrop = false, int newCoinValue = 0)
    {
        if (enemy.id == EnemyTypeID.E0)
        {
            var spawnPos = new Vector3(0f, 0.5f, 0f);
            _bronzeCoinPrefab.Spawn(transform, enemy.transform.position + spawnPos);
            return;
        }

        var position = enemy.transform.position + new Vector3(0f, 0.5f, 0f);
        SpawnCoin(position, (useNewDrop ? newCoinValue : enemy.enemyInfo.CurrentMode.CoinValue) + bonus);
    }

    /// <summary>
    /// E0 enemies drop one candy. For others the count is newCandyValue alone, so the default 0
    /// spawns none, and candies land 1.5 units above the enemy.
    /// </summary>
    public void SpawnCandy(Enemy enemy, bool useNewDrop = false, int newCandyValue = 0)
    {
        if (enemy.id == EnemyTypeID.E0)
        {
            var spawnPos = new Vector3(0f, 0.5f, 0f);
            _candyPrefab.Spawn(transform, enemy.transform.position + spawnPos);
            return;
        }

        var position = enemy.transform.position + new Vector3(0f, 0.5f, 0f);
        for (var i = 0; i < newCandyValue; i++)
        {
            _candyPrefab.Spawn(transform, position + Vector3.up);
        }
    }

    /// <summary>
    /// Candies land 1.5 units above position; the default count 0 spawns nothing.
    /// </summary>
    public void SpawnCandy(Vector3 position, int newCandyValue = 0)
    {
        for (var i = 0; i < newCandyValue; i++)
        {
            _candyPrefab.Spawn(transform, position + new Vector3(0f, 0.5f, 0f) + Vector3.up);
        }
    }

    /// <summary>
    /// Pays up to five bronze first, then up to five silver, then as many gold as fit, then more
    /// silver, and puts the leftover in bronze; the counts always add back to a positive total. A
    /// total of zero or less returns early with that bronze count, which spawns nothing. With
    /// silver worth 10 and gold worth 100, a total of 178 gives 5 bronze (173 left), 5 silver (123
    /// left), 1 gold (23 left), 2 more silver (3 left), ending with 8 bronze, 7 silver and 1 gold.
    /// </summary>
    private Dictionary<CoinType, int> GetCoinValues(int totalValue)
    {
        int remain = totalValue;
        int bronze = 0;
        int silver = 0;
        int gold = 0;
        // Entries 1 and 2 serve as the worth of one silver and one gold coin in bronze units.
        var silverValue = CoinGemSystem.CoinValues[1];
        var goldValue = CoinGemSystem.CoinValues[2];
        if (remain > 5)
        {
            bronze = 5;
            remain -= 5;
        }
        else
        {
            bronze = remain;
            remain = 0;
        }

        if (remain <= 0)
        {
            return new Dictionary<CoinType, int>() {{CoinType.BRONZE, bronze}, {CoinType.SILVER, silver}, {CoinType.GOLD, gold}};
        }
        // A remainder at or below one silver's worth is paid in bronze: with silver worth 10, a
        // total of 15 leaves remain 10 and ends as 15 bronze.
        if (remain > silverValue)
        {
            if (remain >= silverValue * 5)
            {
                silver += 5;
                // silver was 0 before this line, so this subtracts exactly five silvers' worth.
                remain -= silverValue * silver;
            }
            else
            {
                silver += remain / silverValue;
                remain -= remain / silverValue * silverValue;
            }
        }
        else
        {
            bronze += remain;
            remain = 0;
        }
        
        // Gold takes the largest whole multiple of what the first silver step left.
        if (remain >= goldValue)
        {
            var go = remain / goldValue;
            remain -= goldValue * go;
            gold = go;
        }
        if (remain >= silverValue)
        {
            silver += remain / silverValue;
            remain -= silverValue * (remain / silverValue);
        }
        bronze += remain;
        return new Dictionary<CoinType, int>() {{CoinType.BRONZE, bronze}, {CoinType.SILVER, silver}, {CoinType.GOLD, gold}};
    }

    /// <summary>
    /// With CanDropTogether, every flagged reward type drops independently. Coins then drop without
    /// a coin-rate roll, materials roll per tier, and potions roll on _hpAppearRate. Otherwise at
    /// most one reward drops.
    /// </summary>
    public void DropRewards(Vector3 position, RewardSetting rewardSetting)
    {
        if (rewardSetting.CanDropTogether)
        {
            if ((rewardSetting.RewardType & BarrelRewardType.Enemy) == BarrelRewardType.Enemy)
            {
                DropEnemies(position, rewardSetting);
            }

            if ((rewardSetting.RewardType & BarrelRewardType.Coin) == BarrelRewardType.Coin)
            {
                DropCoins(position, rewardSetting);
            }

            if ((rewardSetting.RewardType & BarrelRewardType.Material) == BarrelRewardType.Material)
            {
                DropMaterials(position, rewardSetting);
            }

            if ((rewardSetting.RewardType & BarrelRewardType.HPPotion) == BarrelRewardType.HPPotion)
            {
                if (rewardSetting._hpAppearRate.GetDecision())
                {
                    DropHPPotion(position);
                }
            }

            return;
        }

        // In one-reward mode the Enemy flag takes precedence and nothing else drops.
        if ((rewardSetting.RewardType & BarrelRewardType.Enemy) == BarrelRewardType.Enemy)
        {
            DropEnemies(position, rewardSetting);
            return;
        }

        // For Material, the sort rate is _sMaterialRate when Compulsory is set, otherwise
        // _materialAppearRate. The roll below uses _sMaterialRate in both cases.
        var rateList = new Dictionary<string, float>();
        if ((rewardSetting.RewardType & BarrelRewardType.Coin) == BarrelRewardType.Coin)
        {
            rateList.Add("coin", rewardSetting._coinAppearRate);
        }

        if ((rewardSetting.RewardType & BarrelRewardType.Material) == BarrelRewardType.Material)
        {
            rateList.Add("Material",
                rewardSetting.Compulsory ? rewardSetting._sMaterialRate : rewardSetting._materialAppearRate);
        }

        if ((rewardSetting.RewardType & BarrelRewardType.HPPotion) == BarrelRewardType.HPPotion)
        {
            rateList.Add("HPPotion", rewardSetting._hpAppearRate);
        }

        var hasDrop = false;
        // Candidates are tried from the highest configured rate down. OrderByDescending is stable,
        // so ties keep the coin, Material, HPPotion order.
        var sortedRates = rateList.OrderByDescending(key => key.Value).ToList();
        foreach (var key in sortedRates)
        {
            Utilities.Log($"Key: {key.Key}, Value: {key.Value}");
            switch (key.Key)
            {
                case "coin":
                    if (!rewardSetting._coinAppearRate.GetDecision())
                    {
                        // A failed roll moves to the next candidate unless this is the last one
                        // and Compulsory is set, in which case it drops anyway. For example, with
                        // coin at 30 and HPPotion at 60, HPPotion is tried first; if it fails and
                        // the coin roll also fails, a compulsory setting still drops coins.
                        if (!key.Key.Equals(sortedRates.Last().Key) || !rewardSetting.Compulsory)
                        {
                            continue;
                        }
                    }

                    DropCoins(position, rewardSetting);
                    hasDrop = true;
                    break;

                case "Material":
                    if (!rewardSetting._sMaterialRate.GetDecision())
                    {
                        if (!key.Key.Equals(sortedRates.Last().Key) || !rewardSetting.Compulsory)
                        {
                            continue;
                        }
                    }

                    // true forces the S-tier drop, so P materials may still roll while A and B are
                    // skipped.
                    DropMaterials(position, rewardSetting, true);
                    hasDrop = true;
                    break;

                case "HPPotion":
                    if (!rewardSetting._hpAppearRate.GetDecision())
                    {
                        if (!key.Key.Equals(sortedRates.Last().Key) || !rewardSetting.Compulsory)
                        {
                            continue;
                        }
                    }

                    DropHPPotion(position);
                    hasDrop = true;
                    break;
            }

            // The first successful drop ends the method.
            if (hasDrop)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Unlisted types spawn nothing. Chests come from Global's PrefabCache at the position itself,
    /// while potions are raised one unit.
    /// </summary>
    public void DropIngameReward(IngameRewardType rewardType, Vector3 position, int value)
    {
        switch (rewardType)
        {
            case IngameRewardType.Coin:
                SpawnCoin(position, value);
                break;
            case IngameRewardType.WoodenBox:
                Global.Instance.PrefabCache.WoodChest.Spawn(transform, position);
                break;
            case IngameRewardType.IronBox:
                Global.Instance.PrefabCache.IronChest.Spawn(transform, position);
                break;
            case IngameRewardType.GoldBox:
                Global.Instance.PrefabCache.GoldChest.Spawn(transform, position);
                break;
            case IngameRewardType.HPPotion:
                _hpNormalPrefab.Spawn(transform, new Vector3(position.x, position.y + 1, position.z));
                break;
        }
    }
}
