/*
 * The material bag's grid: one card per owned material with its kind and count. Tapping a card
 * opens the material's detail, where it is extracted into the open tab's spells.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio.Optimization
{
    public class MaterialShowUpPanel : MonoBehaviour
    {
        [SerializeField] private Transform itemContainer;
        [SerializeField] private InventoryMaterialItem itemPrefab;

        public DetailMaterialPanel detailMaterialPanel;

        /// <summary>
        /// A pool of cards that grows as needed and never shrinks. Cards beyond the current
        /// material count are hidden.
        /// </summary>
        private List<InventoryMaterialItem> items = new List<InventoryMaterialItem>();
        /// <summary>
        /// Remembered so that Reload and the card taps use the tab shown last.
        /// </summary>
        private InventoryPageType currentTab;

        private void OnEnable()
        {
            // Material changes are heard only while enabled. Changes made while disabled appear
            // the next time ShowMaterials runs.
            EventDispatcher.AddListener(EventKey.OnMaterialChange, Reload);
        }

        private void OnDisable()
        {
            EventDispatcher.RemoveListener(EventKey.OnMaterialChange, Reload);
        }

        private void Reload()
        {
            ShowMaterials(currentTab);
        }

        public void ShowMaterials(InventoryPageType tab)
        {
            currentTab = tab;
            // Any open detail panel is closed on every redraw.
            detailMaterialPanel.gameObject.SetActive(false);
            // Materials with a count of zero are left out.
            var materials = DataManager.instance.OwnedMaterials.items.FindAll(x => x.Count > 0);
            // Spawns only the shortfall. For example, 5 cards and 7 materials adds two cards.
            for (var i = items.Count; i < materials.Count; i++)
            {
                var item = itemPrefab.Spawn(itemContainer);
                item.transform.localScale = Vector3.one;
                // The tap reads item.Data and currentTab when it happens, so a reused card opens
                // its present material in the present tab.
                item.GetComponent<ButtonBase>().onClick.AddListener(() => detailMaterialPanel.Show(item.Data, currentTab));
                items.Add(item);
            }

            for (var i = 0; i < items.Count; i++)
            {
                // For example, 7 cards and 4 materials hides the last 3 cards.
                items[i].gameObject.SetActive(i < materials.Count);
                if (i < materials.Count)
                {
                    var data = materials[i];
                    items[i].UpdateInfo(data, data.Type, "x" + data.Count, Global.Instance.SpriteCache.GetDropItemIcon(data.Id));
                }
            }
        }

        public GameObject GetMaterialButtonTutorial(string id)
        {
            // Only visible cards are matched. The result is null when no visible card has that id.
            var item = items.Find(x => x.gameObject.activeSelf && x.Data.Id == id);
            return item == null ? null : item.gameObject;
        }
    }
}
