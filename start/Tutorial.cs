// The tutorial's part of the scenes and prefabs: the intro canvas that leads to the tutorial battle, the home guide
// (TutorialControlUI) with the step canvases on the home buttons and panels it points at, and the newbie pack's gift.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static partial void ArrangeTutorial()
    {
        // The guide's arrow (its canvas, the animated arrow image as first child), mask, cat and talk panel.
        SceneFiller.Holds["TutorialControlUI.arrowDirect"] = new[] { typeof(Canvas) };
        SceneFiller.Children["TutorialControlUI.arrowDirect"] = new[] { new[] { typeof(Image) } };
        SceneFiller.Holds["TutorialControlUI.blackMask"] = new[] { typeof(Canvas) };
        SceneFiller.Holds["TutorialControlUI.mrMeo"] = new[] { typeof(RectTransform), typeof(SkeletonAnimation) };
        SceneFiller.Holds["TutorialControlUI.talkPanel"] = new[] { typeof(Image) };
        SceneFiller.Inactive.Add("TutorialControlUI.blackMask");

        // The gift's and the craft's popups give the guide these steps when they show (SetOtherCanvas).
        SceneFiller.Empty.UnionWith(new[] { "TutorialControlUI.claimGiftcode", "TutorialControlUI.craftSuccess" });
        EngineHost.RegisterPrefab("Maps/Tutorial/", TutorialMap);

        // The sword bag's craft content, where the guide has Trinity crafted, shows its three material cards.
        SceneFiller.Counts["MaterialPackContent.listBtnMaterial"] = 3;
    }

    static partial void BuildSplashTutorial()
    {
        // The intro: a canvas whose start button goes to the tutorial battle (Global.GoGameScene in tutorial mode) and hides the intro.
        var global = SceneFiller.Find<Global>();
        var intro = SceneFiller.Prefab<Canvas>("CanvasIntro");
        var start = SceneFiller.Child<ButtonBase>("Start", intro.transform, true);
        start.onClick.AddPersistentListener(global, nameof(Global.GoGameScene));
        start.onClick.AddBoolPersistentListener(intro, nameof(GameObject.SetActive), false);
        global.PrefabCache.CanvasIntro = intro;
    }

    static partial void BuildTutorial(GameManager game)
    {
        var home = SceneFiller.Find<HomeScene>();
        var menu = SceneFiller.Find<Menu>();
        var equipment = Field<EquipmentPanel>(menu, "EquipmentPanel");
        var craft = menu.WeaponBagPanel.extendContent.CraftContent;

        // The newbie pack gives the materials of the guide's steps: the shop data's newbie pack (m2-2 x5) to extract into sword
        // spells, and Trinity's craft materials.
        var shop = menu.ShopPanel;
        var newbie = Field<GameObject>(shop, "newbieItemPrefab").GetComponent<NewbieCell>();
        var pack = Array.Find(Resources.Load<SMShopPackData>("Data/SMShopPackData").limitedPacks, p => p.packID == "sale_pack_01");
        var trinity = Resources.Load<GWeaponData>("Data/WeaponData").Datas.Find(w => w.n_Id == 2).UnlockMaterial;
        Set(newbie, "materials", new[]
        {
            new MaterialSimpleInfo(pack.material.id, pack.materialValue), new MaterialSimpleInfo(trinity.FirstMatId, trinity.FirstMatQuantity),
            new MaterialSimpleInfo(trinity.SecondMatId, trinity.SecondMatQuantity)
        });

        // The tutorial's own newbie cell, beside the feature list, for the guide to point at; once the tutorial is played, the
        // shop spawns its newbie cell in that list (normal mode) and the start's would be a second one.
        if (!PrefData.PlayedTutorial)
        {
            shop.btnBuyNewBie = UnityEngine.Object.Instantiate(newbie, Field<GameObject>(shop, "featureGroup").transform)._btnBuy;
        }

        // The player's body, on the Character layer that the tutorial's boards look for.
        var player = SceneFiller.Find<PlayerController>();
        player.gameObject.layer = LayerMask.NameToLayer("Character");
        player.gameObject.AddComponent<BoxCollider2D>();

        // Level 1-1's button is a ButtonBase, as a step of the guide.
        var level = Field<StoryMapNormalItem[]>(menu.MapSelection, "normalMapItems")[0];
        var levelButton = SceneFiller.Child<ButtonBase>("mainButton", level.transform);
        UnityEngine.Object.DestroyImmediate(Field<Button>(level, "mainButton").gameObject);
        Set(level, "mainButton", levelButton);

        // A sword card's main button is the card's own button, which the guide's Trinity step points at.
        var card = Field<GameObject>(menu.EquipWeaponPanel, "itemPrefab").GetComponent<EquipWeaponItem>();
        UnityEngine.Object.DestroyImmediate(Field<ButtonBase>(card, "mainButton").gameObject);
        Set(card, "mainButton", card.GetComponent<ButtonBase>());

        // The guide, on its own canvas, with its steps on the buttons it points at (as its "Add button tutorial" menu sets them).
        var guide = SceneFiller.Root<TutorialControlUI>("Tutorial");
        Set(guide, "ShopIcon", Step(Field<ButtonBase>(home, "btnShop")));
        Set(guide, "closeShop", Step(shop.closeButton));
        Set(guide, "bagIcon", Step(Field<ButtonBase>(home, "btnMaterialBag")));
        // The extraction's steps in the material bag: the amount (already all), extract into the open tab's (sword) spells, that tab, the next tab.
        var detail = menu.MaterialBagPanel.showUpPanel.detailMaterialPanel;
        Set(guide, "extractDetail", Step(Field<ButtonBase>(detail, "btnPlus")));
        Set(guide, "btnWeaponSpells", Step(Field<ButtonBase>(detail, "btnExtract")));
        Set(guide, "extractField", Step(Field<ButtonBase>(menu.MaterialBagPanel, "btnSwordTab")));
        Set(guide, "closeRefund", Step(Field<ButtonBase>(menu.MaterialBagPanel, "btnHeroTab")));
        Set(guide, "closeMaterialBag", Step(menu.MaterialBagPanel.closeButton));
        Set(guide, "weaponBagIcon", Step(Field<ButtonBase>(home, "btnSwordBag")));
        Set(guide, "craftWeapon", Step(Field<ButtonBase>(craft, "btnCraft")));
        Set(guide, "closeWeaponBag", Step(menu.WeaponBagPanel.closeButton));
        Set(guide, "btnLevel11", Step(levelButton));
        Set(guide, "slotW1", Step(Field<ButtonBase>(equipment, "btnEquiptSword1")));
        Set(guide, "btnCloseWeaBag", Step(menu.EquipWeaponPanel.closeButton));
        Set(guide, "btnplay", Step(Field<ButtonBase>(equipment, "btnStartBattle")));
        Set(guide, "characterPosition", Field<Transform>(menu.MapSelection, "characterIcon").gameObject.AddComponent<Canvas>());
        Set(guide, "packMaterial", Array.ConvertAll(Field<InventoryMaterialItem[]>(Field<MaterialPackContent>(craft, "materialPackContent"), "listBtnMaterial"),
            m => m.gameObject.AddComponent<Canvas>()));
        SceneFiller.Fill(guide, 0);
    }

    /// <summary>The tutorial battle's map: the boards that unlock jump, attack 1 and attack 2 in turn, then the finish gate.</summary>
    private static GameObject TutorialMap(string path)
    {
        var map = Map(path.Substring(path.LastIndexOf('/') + 1));
        var kinds = new[] { TutorialType.Jump, TutorialType.Attack1, TutorialType.Attack2 };
        for (var i = 0; i < kinds.Length; i++)
        {
            var board = SceneFiller.Child<TutorialBoard>(kinds[i] + "Board", map.transform, true);
            board.type = kinds[i];
            board.gameObject.AddComponent<BoxCollider2D>();
            board.transform.localPosition = new Vector3((i + 1) * MapStep, 0f, 0f);
        }

        FinishGate(map, kinds.Length + 1);
        return map;
    }

    /// <summary>A step of the guide on a button: the button dispatches itself to the guide when tapped during the tutorial.</summary>
    private static Canvas Step(ButtonBase button)
    {
        button.gameObject.AddComponent<ButtonTutorial>();
        var canvas = button.gameObject.AddComponent<Canvas>();
        button.gameObject.AddComponent<GraphicRaycaster>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 15;
        return canvas;
    }

    /// <summary>Plays a fresh install's tutorial as a player would: the intro, the tutorial battle, the home guide's steps.</summary>
    public static bool PlayTutorial()
    {
        if (PrefData.PlayedTutorial)
        {
            return true;
        }

        TapIntro();
        PlayTutorialBattle();
        return PlayGuide();
    }

    /// <summary>The intro's start button, then the loading curtain.</summary>
    public static void TapIntro()
    {
        Console.WriteLine("Tap the intro");
        Tap(GameObject.Find("CanvasIntro(Clone)").GetComponentInChildren<ButtonBase>());
        EngineHost.RunFor(1.5f);
    }

    /// <summary>The tutorial battle: the player runs right into each board (the host's physics reports the touch) and tries the
    /// control that appears, then walks into the finish gate. Returns the controls in the order they appeared.</summary>
    public static List<ETCButton> PlayTutorialBattle()
    {
        var buttons = GameManager.Instance.ButtonController;
        var player = PlayerController.Instance;
        var controls = new[] { buttons.ButtonJump, buttons.ButtonAttack1, buttons.ButtonAttack2 };
        var shown = new List<ETCButton>();
        Press(buttons.ButtonRight, false);
        foreach (var board in GameManager.Instance.GetComponentsInChildren<TutorialBoard>().OrderBy(b => b.transform.position.x).ToArray())
        {
            Touch(board, "OnTriggerEnter2D", player.GetComponent<Collider2D>());
            EngineHost.RunFor(0.5f);
            var control = controls.First(c => c.gameObject.activeSelf && !shown.Contains(c));
            Console.WriteLine("Battle: the " + board.type + " board shows " + control.name);
            shown.Add(control);
            Press(control, true);
        }

        Press(buttons.ButtonRight, true);
        Console.WriteLine("Battle: the finish gate");
        Touch(player, "OnTriggerEnter2D", GameManager.Instance.GetComponentInChildren<LevelGate>().GetComponent<Collider2D>());
        EngineHost.RunFor(1.5f);
        return shown;
    }

    /// <summary>The home guide: reads each talk to its end, then taps the button its arrow points at, or the popup it waits on.</summary>
    public static bool PlayGuide()
    {
        var guide = UnityEngine.Object.FindObjectOfType<TutorialControlUI>();
        var arrow = Field<RectTransform>(guide, "arrowDirect");
        var talk = Field<Canvas>(guide, "talkPanel");
        Button tapped = null;
        for (var i = 0; i < 200 && !PrefData.PlayedTutorial; i++)
        {
            EngineHost.RunFor(2.5f);
            if (talk.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Guide: " + Field<TMPro.TextMeshProUGUI>(guide, "textTalk").text);
                Input.SetMouseButton(0, true);
                EngineHost.Step();
                Input.SetMouseButton(0, false);
                continue;
            }

            var popup = Popup.Instance.CurrentFrame;
            var button = popup != null ? popup.closeButton : arrow.parent.GetComponent<ButtonBase>();
            if (button == tapped)
            {
                // The guide waits on the clock (a craft takes real seconds): so does the player, as the device's frames pass, until
                // the guide moves on; the next round's frames then let what it shows settle before the next tap.
                for (var waited = 0f; waited < 30f && Popup.Instance.CurrentFrame == null && arrow.parent.GetComponent<ButtonBase>() == tapped; waited += EngineHost.FrameSeconds)
                {
                    System.Threading.Thread.Sleep((int)(EngineHost.FrameSeconds * 1000));
                    EngineHost.Step();
                }

                continue;
            }

            Console.WriteLine("Tap " + (popup != null ? popup.GetType().Name + "'s " : string.Empty) + button.name);
            Tap(button);
            tapped = button;
        }

        Console.WriteLine("Tutorial played " + PrefData.PlayedTutorial);
        return PrefData.PlayedTutorial;
    }

    /// <summary>An on-screen control pressed (and released).</summary>
    private static void Press(ETCButton control, bool release)
    {
        control.onDown.Invoke();
        EngineHost.RunFor(0.3f);
        if (release)
        {
            control.onUp.Invoke();
        }
    }

    /// <summary>What physics calls on a touch (a trigger's collider, a collision).</summary>
    public static void Touch(Component target, string message, object with)
    {
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, new object[] { with });
    }

    /// <summary>A tap on a button: its click, when it is shown and interactable.</summary>
    private static void Tap(Button button)
    {
        button.OnPointerClick(null);
        EngineHost.Step(3);
        foreach (var e in EngineHost.Exceptions)
        {
            throw new Exception("The game threw", e);
        }
    }
}
