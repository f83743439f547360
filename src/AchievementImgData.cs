/*
 * Holds serializable image settings as asset data. AchievementImgData is a ScriptableObject
 * created from the GameData menu that stores sprites for a star, claimable and unclaimable states,
 * coin and gem, plus a list of AchievementRewardSetting entries. Each entry pairs a sprite, a
 * color and a material. Every value is set in the inspector and exposed only through read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementRewardSetting
{
    [SerializeField] private Sprite _sprite;
    [SerializeField] private Color _color;
    [SerializeField] private Material _material;

    public Sprite sprite
    {
        get { return _sprite; }
    }

    public Color color
    {
        get { return _color; }
    }

    public Material material
    {
        get { return _material; }
    }
}

[CreateAssetMenu(fileName = "AchievementImgData", menuName = "GameData/AchievementImgData", order = 1)]
public class AchievementImgData : ScriptableObject
{
    [SerializeField] private Sprite _star;
    [SerializeField] private Sprite _canClaim;
    [SerializeField] private Sprite _cantClaim;
    [SerializeField] private Sprite _coin;
    [SerializeField] private Sprite _gem;
    [SerializeField] private List<AchievementRewardSetting> _lsSetting;

    public Sprite star { get { return _star; } }
    public Sprite canClaim { get { return _canClaim; } }
    public Sprite cantClaim { get { return _cantClaim; } }
    public Sprite coin { get { return _coin; } }
    public Sprite gem { get { return _gem; } }
    public List<AchievementRewardSetting> lsSetting { get { return _lsSetting; } }
}
