/*
 * Defines the achievement data held in a ScriptableObject asset. Each AchievementInfor has a pref
 * key and an ordered list of AchievementState tiers, each with a needed value and rewards.
 * HasClaimable reports whether any achievement has a tier that is reached but not marked passed.
 * It gets each count the same way the Achievement row does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.SwordMan.UI
{
    [CreateAssetMenu(fileName = "AchievementData", menuName = "GameData/AchievementData", order = 1)]
    public class AchievementData : ScriptableObject
    {
        public List<AchievementInfor> lsAchievementInfor;

        /// <summary>
        /// Returns false for an empty list and stops at the first achievement that can be claimed.
        /// </summary>
        public bool HasClaimable()
        {
            for (int i = 0; i < lsAchievementInfor.Count; i++)
            {
                if (lsAchievementInfor[i].CanClaim()) return true;
            }
            return false;
        }
    }

    [System.Serializable]
    public class AchievementReward
    {
        public RewardType type;
        public int value;
    }

    [System.Serializable]
    public class AchievementState
    {
        public int Id;
        public string name;
        public string description;
        public int iconId;
        public List<AchievementReward> lsReward = new List<AchievementReward>();
        public int neededValue;
        public string PrefKey;
    }

    [System.Serializable]
    public class AchievementInfor
    {
        public string Name;
        public int Id;
        public int starNum;
        public List<AchievementState> lsState = new List<AchievementState>();
        public int currentValue;
        public int currentStar;
        public string PrefKey;

        /// <summary>
        /// Reads the count from weapon data for five keys and otherwise from a pref int defaulting
        /// to 0. It then checks every tier, not only the next one, and returns true on the first
        /// reached tier whose passed flag is unset. Example: needed values 5 and 20 with a count of
        /// 7 returns true when tier 0 is unclaimed, and false when it is claimed.
        /// </summary>
        public bool CanClaim()
        {
            int curVal;
            if (PrefKey.Equals("CRAFTED_TIMES"))
            {
                curVal = DataManager.instance.UserWeaponData.GetTotalCraftTimes();
            }
            else if (PrefKey.Equals("UPGRADED_TIMES"))
            {
                curVal = DataManager.instance.UserWeaponData.GetTotalUpgradeTimes();
            }
            else if (PrefKey.Equals("UPGRADED_LV2"))
            {
                curVal = DataManager.instance.UserWeaponData.Getlv2Weapons();
            }
            else if (PrefKey.Equals("UPGRADED_LV5"))
            {
                curVal = DataManager.instance.UserWeaponData.Getlv5Weapons();
            }
            else if (PrefKey.Equals("UPGRADED_LV8"))
            {
                curVal = DataManager.instance.UserWeaponData.Getlv8Weapons();
            }
            else
            {
                curVal = PrefData.GetInt(PrefKey, 0);
            }

            for (int i = 0; i < lsState.Count; i++)
            {
                if (curVal >= lsState[i].neededValue)
                {
                    var passed = PrefData.IsPassedAchievement(PrefKey, lsState[i].Id);
                    if (!passed)
                        return true;
                }
            }
            return false;
        }
    }
}
