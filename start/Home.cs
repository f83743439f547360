// The start's home part: what the home screen's panels and their prefabs hold beyond blanks, for the
// jobs that read it (gift code, settings, daily missions, sword and hero bags, material cards, shop).
using UnityEngine;

public static partial class Program
{
    static partial void ArrangeHome()
    {
        // The shop's gift-code tab holds the gift-code panel (input field and OK button).
        SceneFiller.Holds["ShopPanel.giftCodeGroup"] = new[] { typeof(PanelGiftCode) };

        // The settings' debug button spawns the cheats panel from a prefab.
        SceneFiller.Assets.Add("SettingPanel.UtilitiesPanel");

        // The sword bag has a tab for stats and skins (craft opens without tabs), the hero bag one for stats, skins and story;
        // the craft content shows the next level's five figures.
        SceneFiller.Counts["WeaponExtendContent.BtnTabs"] = 2;
        SceneFiller.Counts["CharacterExtendContent.BtnTabs"] = 3;
        SceneFiller.Counts["WeaponCraftContent.weaponInfo"] = 5;

        // The craft content's list is the sword bag's own, set below.
        SceneFiller.Empty.Add("WeaponCraftContent.scrollListInventory");
    }

    static partial void BuildHome(GameManager game)
    {
        var menu = SceneFiller.Find<Menu>();
        var swordBag = menu.WeaponBagPanel;

        // The mailbox's sort state starts at its range's first value: the first tap sorts newest first.
        Set(menu.MailBoxPanel.mailContent, "sortType", 1);
        Set(swordBag.extendContent.CraftContent, "scrollListInventory", swordBag.scroll);

        // A daily mission's target icon sits inside its own frame, which the item hides for a mission without target.
        var mission = Field<DailyMissionItem>(menu.DailyMissionPanel, "itemPrefab");
        Field<UnityEngine.UI.Image>(mission, "imgTarget").transform.SetParent(SceneFiller.Child<RectTransform>("TargetFrame", mission.transform, true), false);

        // A material card's extended panel holds its name, its info text and the enemy that drops it.
        foreach (var pack in menu.GetComponentsInChildren<MaterialPackContent>(true))
        {
            var extend = Field<RectTransform>(pack, "extendPanelMaterial");
            SceneFiller.Child<TMPro.TextMeshProUGUI>("Text", SceneFiller.Child<RectTransform>("Name", extend));
            var info = SceneFiller.Child<RectTransform>("Info", extend);
            SceneFiller.Child<TMPro.TextMeshProUGUI>("Text", info);
            SceneFiller.Child<UnityEngine.UI.Image>("Enemy", info);
        }

        // The open-chest popup's scroll view (a prefab of the splash's cache): its viewport fills it, and the received items'
        // content is stretched over the viewport, wider by the part that scrolls into view.
        var open = Global.Instance.PrefabCache.OpenChestPopup.GetComponent<OpenChestPopup>();
        var content = Field<RectTransform>(open, "receivedContent");
        var viewport = (RectTransform)content.parent;
        var scroll = viewport.parent.GetComponent<UnityEngine.UI.ScrollRect>();
        scroll.viewport = viewport;
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(600f, 220f);
        foreach (var rect in new[] { viewport, content })
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }

        content.pivot = new Vector2(0f, 0.5f);
        content.sizeDelta = new Vector2(300f, 0f);

        // The scene saves the shop panel active: Menu.Start loads its chest cards and keeps those it finds active (ShopPanel.cs:140).
        menu.ShopPanel.gameObject.SetActive(true);
    }
}
