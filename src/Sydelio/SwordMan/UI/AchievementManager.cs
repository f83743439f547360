/*
 * Builds and tracks achievement cells. Reset, the editor callback, loads the cell prefab and data
 * from Resources, finds Viewport/Content and creates one cell per data entry there. Awake
 * publishes the component as the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sydelio.SwordMan.UI
{
    public class AchievementManager : MonoBehaviour
    {
        public static AchievementManager instance;
        [SerializeField]
        private Achievement _achievement;
        [SerializeField]
        private AchievementData _achievementData;
        [SerializeField]
        private Transform _content;
        [SerializeField]
        private List<Achievement> _lsAchievements;

        private void Reset()
        {
            _achievement = Resources.Load<Achievement>(string.Format("Prefabs/Achievement/Achievement"));
            _achievementData = Resources.Load<AchievementData>("Data/AchievementData");
            _content = transform.Find("Viewport/Content").GetComponent<Transform>();

            CreateAchievement();
        }

        private void CreateAchievement()
        {
            // Adds one prefab instance per entry to the existing list. Cells get no data here, so
            // each needs InitData before it shows anything.
            var numOfAchievement = _achievementData.lsAchievementInfor.Count;
            for (int i = 0; i < numOfAchievement; i++)
            {
                Achievement achievement = Instantiate(_achievement);
                achievement.transform.SetParent(_content);
                // Scale is reset to one after parenting so each cell keeps its prefab size.
                achievement.transform.localScale = Vector3.one;
                _lsAchievements.Add(achievement);
            }
        }

        private void Awake()
        {
            instance = this;
        }

        public void GetCurrentValue(int id, int getValue)
        {
        }
    }
}
