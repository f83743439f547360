/*
 * The achievements list: one item per achievement of the achievement data. SortCells puts the
 * claimable ones first, then those in progress, then the completed ones.
 */
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio.SwordMan.UI
{
    public class AchievementPanel : MonoFrame
    {
        [SerializeField]
        private AchievementItem itemPrefab;
        [SerializeField]
        private Transform content;

        private List<AchievementItem> items = new List<AchievementItem>();

        public override void Show(object data = null, bool animated = true)
        {
            base.Show(data, animated);
            // Items are built on the first show only; later shows reuse them, so the list does not
            // grow with each opening.
            if (items.Count == 0)
            {
                LoadItems();
            }
        }

        private void LoadItems()
        {
            var infors = DataManager.instance.AchievementData.lsAchievementInfor;
            for (int i = 0; i < infors.Count; i++)
            {
                var item = itemPrefab.Spawn(content);
                item.transform.localScale = Vector3.one;
                // The second argument is true for the last achievement only.
                item.InitData(infors[i], i == infors.Count - 1);
                items.Add(item);
            }
        }

        public void SortCells()
        {
            // Lower GetPrioty values come first; ties go by ascending Id, e.g. two items of equal
            // priority with ids 3 and 1 end up 1 then 3.
            var sorted = items.OrderBy(x => x.GetPrioty()).ThenBy(x => x.Id).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // Sibling index i makes the layout show items in the sorted order.
                sorted[i].transform.SetSiblingIndex(i);
            }
        }
    }
}
