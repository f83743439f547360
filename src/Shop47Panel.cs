/*
 * The event shop: one offer per entry of the event shop data, each a chest for flags.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace UICommon
{
    public class Shop47Panel : MonoFrame
    {
        [SerializeField] private Shop47Item itemPrefab;
        [SerializeField] private RectTransform container;

        private List<Shop47Item> items = new List<Shop47Item>();

        public override void Show(object data = null, bool animated = true)
        {
            base.Show(data, animated);
            if (items.Count > 0) return;

            var infors = DataManager.instance.Event47ShopData.ShopInfors;
            for (var i = 0; i < infors.Count; i++)
            {
                var item = itemPrefab.Spawn(container);
                item.transform.localScale = Vector3.one;
                item.Init(infors[i], i);
                items.Add(item);
            }
        }
    }
}
