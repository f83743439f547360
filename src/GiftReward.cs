/*
 * The contents of a gift, its materials and heroes, passed to GiftCodeRewardPopup as its data.
 */
using System;

[Serializable]
public class GiftReward
{
    public MaterialSimpleInfo[] Materials;
    public CharacterSimpleInfo[] Characters;
}
