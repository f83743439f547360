/*
 * Serializable inspector settings read by DropItemSystem.DropRewards: reward-type flags,
 * percentage rates from 0 to 100, per-tier material amounts, enemy prefabs and a coin value range.
 * CanDropTogether chooses between dropping every flagged reward and dropping only one.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardSetting
{
    public bool Compulsory = false;
    
    [EnumFlag]
    public BarrelRewardType RewardType;

    [Range(0f, 100f)]
    public float _coinAppearRate;

    [Header("Material Settings")]
    [Range(0f, 100f)]
    [Space(20)]
    public float _materialAppearRate;

    [Space(5)]
    public int _bMaterialAmount;

    [Range(0f, 100f)]
    public float _BMaterialRate;

    [Space(5)]
    public int _aMaterialAmount;

    [Range(0f, 100f)]
    public float _aMaterialRate;

    [Space(5)]
    public int _sMaterialAmount;

    [Range(0f, 100f)]
    public float _sMaterialRate;

    [Space(5)]
    public int _pMaterialAmount;

    [Range(0f, 100f)]
    public float _pMaterialRate;

    [Header("HP Potion Settings")]
    [Space(10)]
    public HPType _hpType;

    [Range(0f, 100f)]
    public float _hpAppearRate;

    [Header("Enemy Settings")]
    [Space(10)]
    public GameObject[] _enemies;
    public int[] _enemyAmount;

    [Tooltip("That means it can drop material + coin + hp potion else it only drop 1 of them.")]
    public bool CanDropTogether = true;

    [Header("Coin Settings")]
    [Space(10)]
    [SerializeField]
    private int _coinMinValue = 1;

    [SerializeField]
    private int _coinMaxValue = 1;

    /// <summary>
    /// When min is below max, draws an int in that range inclusive, since Random.Range excludes its
    /// int maximum. For example, min 2 and max 5 give 2 to 5. Otherwise it returns max, so min 5
    /// with max 3 yields 3.
    /// </summary>
    public int CoinValue()
    {
        return _coinMinValue < _coinMaxValue ? UnityEngine.Random.Range(_coinMinValue, _coinMaxValue + 1) : _coinMaxValue;
    }
}
