/*
 * Serializable snapshot of one player's saved state for cloud storage: a version header,
 * currencies, current selections, progress, flags, and several fields that themselves hold
 * serialized data as strings. FromJson builds one with JsonUtility, which matches fields by name,
 * so renaming a field changes which stored key it reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.CloudData
{
    [Serializable]
    public class UserData
    {
        // -- Data info
        public string Time;
        /// <summary>
        /// CloudManager restores a cloud copy only when its DVerion is greater than the local
        /// PrefData.DataVersion.
        /// </summary>
        public int DVerion;
        public string AppVersion;
        public string Platf;
        public string LastOpenTime;

        // -- Information

        public int Coin;
        public int Gem;
        public int WSpell;
        public int CSpell;
        public int PSpell;
        public int CurrentWeapon1;
        public int CurrentWeapon2;
        public int CurrentCharacter;
        public int CurrentPet;
        public int UnlockedZone;
        public int UnlockedLevel;
        public int CurrentZone;
        public int CurrentLevel;

		public int[] SpecialGiveTicket;
		public int[] SpecialPurcharseTicket;
		public int[] SpecialPurcharsedTimesToday;

		public List<WeaponCraftingData> WeaponCrafting;

		/// <summary>
		/// When false, the old-user return in CloudManager gives nothing back for this record.
		/// </summary>
		public bool PlayedTut;

        public bool NoAds;
		public bool RatePopupDone;

        /// <summary>
        /// A '-'-separated list of pack ids, which the old-user return splits and looks up one by
        /// one.
        /// </summary>
        public string OwnedPack;
        public string MailBoxCache;
        public string PushedTriggers;


        // -- Companion

        public string SKData;
        public string CData;
        public string MData;
        /// <summary>
        /// Like SKData, this holds JSON text; the old-user return parses SKData into skins and
        /// WData into weapons.
        /// </summary>
        public string WData;
        public string PData;
        public string CPs;
        public string WPs;

		public string[] MissionData;

        public string MageStatueUsed;
        public string Achievements;
        public string PassedAchievements;

		public bool CDataConverted;

		public int DailyRewardChecked;
		public string DailyRewardCheckinDate;
		public string MissionTodayData;

        public static UserData FromJson(string json)
        {
            // Fields that are absent from the JSON keep their default values in the new object.
            return JsonUtility.FromJson<UserData>(json);
        }

		public string Brief47Data;
		public string Mara47Data;
		public string Login47Data;
		public string Shop47Data;
		public string Playtime47Data;

		public int PlayedTime47;
		public int LoginDays47;

		/// <summary>
		/// Marked Serializable so that the WeaponCrafting list is included when the record is
		/// serialized.
		/// </summary>
		[Serializable]
		public class WeaponCraftingData
		{
			public int ID;
			public int CurrentTime;
			public int ReduceTime;
		}
    }
}
