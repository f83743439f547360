/*
 * Serializable cloud save envelope that holds a list of UserData versions along with server
 * message and status fields. It is converted to and from JSON with Unity's JsonUtility. MaxVersion
 * selects the entry with the highest DVerion and caches it in a private field, which
 * CleanOldVersion reuses. CleanOldVersion then removes entries without an AppVersion and older
 * entries that share the newest entry's app version. OldCloudData keeps a flat list layout with
 * the same selection rule.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Sydelio.CloudData
{
    #region CloudData
    [System.Serializable]
    public class CloudData
    {
        #region Save Data
        public string aName;
        public DataVersion Data = null;

        public ServerMessageData message;

        public StatusMessage status;
        #endregion

        #region Helper

        [System.Serializable]
        public class StatusMessage
        {
            public string[] m;
        }

        [System.Serializable]
        public class DataVersion
        {
            public List<UserData> Version = null;
        }

        private UserData maxVersion;
        public UserData MaxVersion
        {
            get
            {
                // no data
                if (Data == null || Data.Version == null || Data.Version.Count == 0)
                    return null;

                // start from the last entry
                maxVersion = Data.Version[Data.Version.Count - 1];

                // only one version
                if (Data.Version.Count == 1)
                    return maxVersion;

                // loop to find max version
                foreach (UserData userData in Data.Version)
                {
                    // The comparison is strictly greater, so on ties the last entry stays
                    // selected. DVerion {3,5,5} picks the entry at index 2.
                    if (userData.DVerion > maxVersion.DVerion)
                        maxVersion = userData;
                }

                return maxVersion;
            }
        }

        public void CleanOldVersion()
        {
            // With fewer than two versions, nothing is pruned.
            if (Data == null || Data.Version == null || Data.Version.Count < 2)
                return;

            // init if needed
            if (maxVersion == null)
                maxVersion = MaxVersion;

            // It reuses whatever entry the last MaxVersion read cached, and computes one only when
            // none is cached.
            if (maxVersion == null)
                return;

            // If the newest entry has no AppVersion, only that entry is removed and pruning stops
            // there.
            if (string.IsNullOrEmpty(maxVersion.AppVersion))
            {
                Data.Version.Remove(maxVersion);
                return;
            }

            // System.Version parses strings such as "1.2.3" and throws on malformed text.
            System.Version maxVersionV = new System.Version(maxVersion.AppVersion);

            // i advances only when nothing was removed, because RemoveAt shifts the later entries
            // down one slot.
            int i = 0;
            while(i < Data.Version.Count)
            {
                UserData u = Data.Version[i];
                if (string.IsNullOrEmpty(u.AppVersion))
                {
                    Data.Version.RemoveAt(i);
                    continue;
                }

                System.Version version = new System.Version(u.AppVersion);
                // If the max is {1.2, D5}, then {1.2, D3} is removed, while {1.1, D2} and the max
                // itself stay.
                if (version == maxVersionV && u.DVerion < maxVersion.DVerion)
                {
                    Data.Version.RemoveAt(i);
                    continue;
                }

                i++;
            }
        }

        public List<UserData> FromJsonData(string value)
        {
            // ?. yields null when the JSON parses to null.
            return JsonUtility.FromJson<DataVersion>(value)?.Version;
        }

        public string ToJsonData()
        {
            // Only Data is serialized, which matches the shape FromJsonData reads.
            return UnityEngine.JsonUtility.ToJson(Data);
        }

        public CloudData FromJson(string value)
        {
            return JsonUtility.FromJson<CloudData>(value);
        }

        public string ToJson()
        {
            // aName is cleared on this instance before serializing, so it is always written as
            // empty.
            aName = "";
            return JsonUtility.ToJson(this);
        }
        #endregion
    }
    #endregion

    #region OldCloudData
    [System.Serializable]
    public class OldCloudData
    {
        public string aName;
        public List<UserData> Data = null;

        private UserData maxVersion;

        /// <summary>
        /// Uses the same scan as CloudData.MaxVersion: it starts from the last entry and keeps it
        /// on DVerion ties.
        /// </summary>
        public UserData MaxVersion
        {
            get
            {
                if (Data == null || Data.Count == 0) return null;
                maxVersion = Data[Data.Count - 1];
                if (Data.Count == 1) return maxVersion;
                for (int i = 0; i < Data.Count; i++)
                {
                    if (Data[i].DVerion > maxVersion.DVerion)
                        maxVersion = Data[i];
                }
                return maxVersion;
            }
        }
    }
    #endregion
}
