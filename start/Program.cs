// The start: plays the host's part. It registers a builder for each scene of SceneDefined, loads
// scene 0, runs frames, plays the taps that a player would (the logo's end, Play on the splash) and
// prints what the game shows on the way, and last where the game stands. It exits 0 once the home screen is up and a fresh
// install's tutorial is played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>
    /// Runs the game without a player through EngineHost and reports how far it got. Main first has
    /// RegisterScenes set up SceneFiller's tables and a builder for each scene. Boot then loads the
    /// Logo scene and steps one frame at a time, with a 120-second limit on unscaled time. On the
    /// way it ends the logo after 2 seconds, taps Play once, and prints each change of scene and of
    /// the splash text. When the home screen has stayed up for more than 30 frames, PrintHome lists
    /// the buttons and currencies. Main then plays the tutorial, prints Standing, and turns the
    /// outcome into the exit code.
    /// </summary>
    private const float LogoSeconds = 2f;
    /// <summary>
    /// Boot's loop stops once Time.unscaledTime reaches this and then returns false; unscaled time
    /// keeps counting when the game changes Time.timeScale.
    /// </summary>
    private const float TimeoutSeconds = 120f;

    /// <summary>
    /// Returns 0 only when boot and tutorial both succeeded, HomeScene.Instance still exists
    /// afterwards, and EngineHost recorded no exception; any other outcome, including an exception
    /// thrown from here, returns 1.
    /// </summary>
    public static int Main()
    {
        try
        {
            RegisterScenes();
            var booted = Boot();
            // The && short-circuits, so PlayTutorial runs only after Boot reached the home screen;
            // otherwise played stays false.
            var played = booted && PlayTutorial();
            // Standing reads Global.Instance, which the Splash scene builds, so it is only asked
            // for after a successful boot.
            Console.WriteLine(booted ? Standing() : "The home screen did not come up.");
            return played && HomeScene.Instance != null && EngineHost.Exceptions.Count == 0 ? 0 : 1;
        }
        catch (Exception e)
        {
            // Prints the whole exception, including the inner one that Boot wraps around the
            // game's first exception.
            Console.WriteLine(e);
            return 1;
        }
    }

    public static void RegisterScenes()
    {
        // Arrange fills SceneFiller's tables here, before any builder is registered or any scene
        // is loaded.
        Arrange();
        EngineHost.RegisterScene((int)SceneDefined.Index.Logo, BuildLogo);
        EngineHost.RegisterScene((int)SceneDefined.Index.Splash, BuildSplash);
        EngineHost.RegisterScene((int)SceneDefined.Index.Game, BuildGame);
    }

    /// <summary>Loads scene 0 and plays until the home screen is up; prints what is shown on the way.</summary>
    public static bool Boot()
    {
        // Only the Logo scene is loaded directly; the later scenes follow from the game's own code
        // once logo.ShowSplash and the Play button run.
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)SceneDefined.Index.Logo);
        // scene starts null, so the first scene found on the first frame is always printed.
        string scene = null;
        var homeFrames = 0;
        string splashText = null;
        // Becomes float.MaxValue after the logo's tap, so ShowSplash is called once.
        var logoEnd = LogoSeconds;
        var tapped = false;
        while (Time.unscaledTime < TimeoutSeconds)
        {
            // One loop pass is one engine frame.
            EngineHost.Step();
            // The first exception the game raised during any frame ends the boot: it is wrapped
            // and thrown, and Main prints it and returns 1.
            foreach (var e in EngineHost.Exceptions)
            {
                throw new Exception("The game threw", e);
            }

            var logo = UnityEngine.Object.FindObjectOfType<LogoScene>();
            var splash = UnityEngine.Object.FindObjectOfType<SplashScene>();
            // Checked in the order Logo, Splash, GameManager. When none is found, as between two
            // scenes, the last name is kept, so the gap prints no "Scene" line.
            var active = logo != null ? "Logo" : splash != null ? "Splash" : GameManager.Instance != null ? "Game" : scene;
            if (active != scene)
            {
                scene = active;
                Console.WriteLine("Scene " + scene);
            }

            // Fires on the first frame at or after 2 seconds of unscaled time, but only while a
            // LogoScene object is present.
            if (logo != null && Time.unscaledTime >= logoEnd)
            {
                logoEnd = float.MaxValue;
                logo.ShowSplash();
            }

            if (splash != null)
            {
                // Reads the splash's loading text through reflection and prints it only when it
                // differs from the last printed text.
                var text = Field<TMP_Text>(splash, "loadingText").text;
                if (text != splashText)
                {
                    splashText = text;
                    Console.WriteLine("Splash: " + text);
                }

                var play = Field<Button>(splash, "playBtn");
                // Tapped once, on the first frame the button is interactable; onClick.Invoke calls
                // its listeners directly, as a click would.
                if (!tapped && play.interactable)
                {
                    tapped = true;
                    Console.WriteLine("Tap Play");
                    play.onClick.Invoke();
                }
            }

            // Goes back to 0 on any frame where HomeScene is missing or the state is not HomeUIs,
            // so 31 frames in a row are needed. A state change at frame 20 starts the count again.
            homeFrames = HomeScene.Instance != null && Global.Instance.GameState == GameState.HomeUIs ? homeFrames + 1 : 0;
            if (homeFrames > 30)
            {
                PrintHome();
                return true;
            }
        }

        // The time limit ran out before the home screen held for 31 frames.
        return false;
    }

    /// <summary>Where the game stands, from its state: the home screen (the tutorial unfinished or not), or a level's battle and its swords.</summary>
    private static string Standing()
    {
        // Any state other than HomeUIs is reported as a level, using the current zone, level and
        // swords from PrefData.
        var global = Global.Instance;
        if (global.GameState == GameState.HomeUIs)
        {
            return PrefData.PlayedTutorial ? "Home screen is up." : "Home screen is up, the tutorial unfinished (" + global.GameMode + ").";
        }

        // With CurrentZone 1, CurrentLevel 3 and the loading canvas hidden, this begins "Level 1-3
        // is up"; while CanvasLoading's object is active it says "is loading" instead.
        return "Level " + PrefData.CurrentZone + "-" + PrefData.CurrentLevel + (CanvasLoading.Instance.gameObject.activeSelf ? " is loading" : " is up")
            + " (" + global.GameMode + ", " + global.GameState + "), swords " + PrefData.CurrentSword1 + " and " + PrefData.CurrentSword2 + ".";
    }

    private static void PrintHome()
    {
        Console.WriteLine("Home buttons (notification dot):");
        // Walks every instance field of HomeScene, public or not, and prints those that hold a
        // ButtonBase.
        foreach (var field in typeof(HomeScene).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.GetValue(HomeScene.Instance) is ButtonBase button)
            {
                // The dot is shown only when a direct child named "notification" exists and is
                // active itself (activeSelf), whatever its parents' state.
                var dot = button.transform.Find("notification");
                Console.WriteLine("  " + field.Name + (dot != null && dot.gameObject.activeSelf ? " (•)" : string.Empty));
            }
        }

        // The spells are printed in the order sword/hero/pet.
        Console.WriteLine("Coins " + PrefData.CurrentCoin + ", gems " + PrefData.CurrentGem + ", flags " + PrefData.CurrentFlag
            + ", spells " + PrefData.CurrentSpellsSword + "/" + PrefData.CurrentSpellsHero + "/" + PrefData.CurrentSpellsPet);
        Console.WriteLine("Zone " + PrefData.CurrentZone + ", level " + PrefData.CurrentLevel + ", tutorial played " + PrefData.PlayedTutorial);
    }

    private static T Field<T>(object owner, string name)
    {
        // Looks up an instance field by name on the owner's runtime type, public or not;
        // reflection does not find private fields declared on base classes. An unknown name makes
        // GetField return null and this line throw a NullReferenceException, and a wrong T throws
        // an InvalidCastException.
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    /// <summary>What the scenes' objects and prefabs hold beyond a blank of each field's type (what the code gets from them).</summary>
    private static void Arrange()
    {
        // Keys name either a class's field ("Class.field") or a class alone; the value lists the
        // component types that the object is given.
        SceneFiller.Holds["ShopPanel.newbieItemPrefab"] = new[] { typeof(NewbieCell) };
        SceneFiller.Holds["MaterialShowUpPanel.itemPrefab"] = new[] { typeof(ButtonBase) };
        SceneFiller.Holds["ChestDetailPopup.matGoS"] = new[] { typeof(TextMeshProUGUI) };
        SceneFiller.Holds["LimitedPackTab.itemPrefab"] = new[] { typeof(LimitedPackItem) };
        SceneFiller.Holds["WeaponCraftContent.craftMan"] = new[] { typeof(AudioSource) };
        SceneFiller.Holds["PrefabCache.CraftParticle"] = new[] { typeof(ParticleSystem) };
        SceneFiller.Holds["WeaponSkinsContent.btnSkinItem"] = new[] { typeof(WeaponSkinsItem) };
        SceneFiller.Holds["CharacterSkinsContent.btnSkinItem"] = new[] { typeof(CharacterSkinsItem) };
        SceneFiller.Holds["MonsterItemEquipment.monsterIcon"] = new[] { typeof(FitSizeTool) };
        SceneFiller.Holds["EquipWeaponPanel.itemPrefab"] = new[] { typeof(EquipWeaponItem) };
        SceneFiller.Holds["EquipPetPanel.itemPrefab"] = new[] { typeof(EquipPetItem) };
        SceneFiller.Holds["Menu.EquipmentPanel"] = new[] { typeof(EquipmentMinimodePanel) };
        SceneFiller.Holds["DropItemSystem._baseMaterialPrefab"] = new[] { typeof(DropItem), typeof(Rigidbody2D), typeof(BoxCollider2D) };
        SceneFiller.Holds["DropItem.imageTrans"] = new[] { typeof(SpriteRenderer) };
        SceneFiller.Holds["ChestItem.detailPopupPrefab"] = new[] { typeof(ChestDetailPopup) };
        // Produces the keys _bronzeCoinPrefab, _silverCoinPrefab and _goldCoinPrefab, the same
        // fields BuildBattle reads in that order to set CoinType 0, 1 and 2.
        foreach (var coin in new[] { "bronze", "silver", "gold" })
        {
            SceneFiller.Holds["DropItemSystem._" + coin + "CoinPrefab"] = new[] { typeof(CoinItem), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator) };
        }

        SceneFiller.Holds["TextDamage.SingleNumberPrefab"] = new[] { typeof(SpriteRenderer), typeof(SingleText) };
        SceneFiller.Holds["GameWinPanel.rewardListContent"] = new[] { typeof(GridLayoutGroup) };
        SceneFiller.Holds["GameWinPanel.rewardItemPrefab"] = new[] { typeof(MaterialRewardItem) };
        SceneFiller.Holds["EffectManager._enemyHitEffect"] = new[] { typeof(Animator), typeof(HitEffect) };
        SceneFiller.Holds["EffectManager._enemyBloodEffect"] = new[] { typeof(ParticleSystem), typeof(HitBloodEffect) };
        SceneFiller.Holds["DebugLogPanel._txtNotice"] = new[] { typeof(TextMeshProUGUI) };
        SceneFiller.Holds["SettingPanel.UtilitiesPanel"] = new[] { typeof(UtilitiesPanel) };
        SceneFiller.Holds["Brief47Panel"] = new[] { typeof(ScrollRect) };
        // Each of these classes gets a ButtonBase on its own object.
        foreach (var button in new[] { "Brief47Item", "ButtonTutorial", "EquipWeaponItem", "FlagInfo", "GemInfo", "InventoryMaterialItem", "MailBoxItem", "SpellInfo", "StoryMapItem" })
        {
            // The objects whose scripts get the button on their own object.
            SceneFiller.Holds[button] = new[] { typeof(ButtonBase) };
        }

        SceneFiller.Holds["ScrollMapController"] = new[] { typeof(ScrollRect) };
        SceneFiller.Holds["ShopPanel.chestGroup"] = new[] { typeof(ScrollRect) };
        SceneFiller.Holds["ShopPanel.gemCoinGroup"] = new[] { typeof(ScrollRect) };
        SceneFiller.Holds["WeaponStatsContent.btnSupportPassive"] = new[] { typeof(WeaponPassiveItem) };
        SceneFiller.Holds["CharacterStatsContent.btnSupportPassive"] = new[] { typeof(CharacterPassiveItem) };
        SceneFiller.Holds["MonsterPediaPanel.monsterButton"] = new[] { typeof(MPediaItem) };
        SceneFiller.Holds["PlayerButtonController.ButtonAttack1"] = new[] { typeof(CoolDownButton) };
        SceneFiller.Holds["PlayerButtonController.ButtonAttack2"] = new[] { typeof(CoolDownButton) };
        SceneFiller.Holds["InventoryLeftPanelInfo.imgInventory"] = new[] { typeof(Image) };
        SceneFiller.Holds["DailyMissionPanel"] = new[] { typeof(Canvas) };
        SceneFiller.Holds["HomeScene.btnDailyMission"] = new[] { typeof(Canvas) };
        SceneFiller.Holds["MailContentPanel.mailBoxItem"] = new[] { typeof(MailBoxItem) };
        SceneFiller.Holds["MailContentPanel.selectCard"] = new[] { typeof(ButtonBase) };
        SceneFiller.Holds["OpenChestPopup.itemReceive"] = new[] { typeof(Image) };
        SceneFiller.Holds["OpenChestPopup.imgChest"] = new[] { typeof(Animator) };
        SceneFiller.Holds["OpenChestPopup.receivedContent"] = new[] { typeof(GridLayoutGroup) };
        SceneFiller.Holds["DailyRewardPanel.rewardPrefab"] = new[] { typeof(DailyRewardItem) };
        SceneFiller.Holds["EquipCharacterPanel.itemPrefab"] = new[] { typeof(EquipCharacterItem) };
        SceneFiller.Holds["ScrollListWeapon.itemPrefab"] = new[] { typeof(InventoryItem<WeaponInfor>), typeof(ButtonBase) };
        SceneFiller.Holds["ScrollListCharacter.itemPrefab"] = new[] { typeof(InventoryItem<CharacterInfor>), typeof(ButtonBase) };
        // Every icon in this list gets a FitSizeTool.
        foreach (var icon in new[]
        {
            "Brief47Item.iconTarget", "CharacterPassiveItem.icon", "DailyMissionItem.imgIcon", "DailyMissionItem.imgTarget", "DailyRewardItem.imgIcon",
            "EquipmentPanel.imgSword1", "EquipmentPanel.imgSword2", "EquipWeaponItem.imgSword", "InventoryCollectMaterial.monsterIcon",
            "InventoryMaterialItem.icon", "InventoryPassiveItem.icon", "LeftEquipmentPanel.monsterIcon", "MailBoxItem.icon", "WeaponPassiveItem.icon"
        })
        {
            SceneFiller.Holds[icon] = new[] { typeof(FitSizeTool) };
        }

        // Each inner array appears to stand for one child, in order: btnOpenNow gets two bare
        // children and then a third that holds the text.
        SceneFiller.Children["WeaponCraftContent.btnOpenNow"] = new[] { new Type[0], new Type[0], new[] { typeof(TextMeshProUGUI) } };
        SceneFiller.Children["WeaponCraftContent.btnSkip"] = new[] { new[] { typeof(TextMeshProUGUI) } };
        SceneFiller.Children["InventoryPassiveItem.btnMoreInfo"] = new[] { new[] { typeof(Image), typeof(ScrollImageComponent) } };
        SceneFiller.Children["InventoryLeftPanelInfo.listStar"] = new[] { new Type[0] };
        SceneFiller.Children["InventoryStatsContent.btnInventoryInfo"] = new[] { new[] { typeof(Image), typeof(FitSizeTool) }, new Type[0] };
        SceneFiller.Children["MonsterPediaPanel.monsterButton"] = new[] { new[] { typeof(Image) } };
        SceneFiller.Children["CharacterItem.BtnBuy"] = new[] { new[] { typeof(Image) } };
        SceneFiller.Children["OpenChestPopup.itemReceive"] = new[] { new[] { typeof(Image), typeof(FitSizeTool) }, new[] { typeof(TextMeshProUGUI) } };
        foreach (var list in new[] { "OpenChestPopup.matTypeSprite", "OpenChestPopup.matBGSprite", "OpenChestPopup.matBGEFSprite", "OpenChestPopup.bgMaterialReceive", "OpenChestPopup.colorCloudEffect" })
        {
            // The open-chest popup's art and colours per material kind.
            SceneFiller.Counts[list] = 4;
        }

        // The rate popup gets five stars, which BuildSplash numbers 0 to 4.
        SceneFiller.Counts["RatePopup.stars"] = 5;
        SceneFiller.Assets.Add("MailContentPanel.mailBoxItem");
        // These objects start inactive, so notification dots and focus frames stay hidden until
        // the game shows them.
        SceneFiller.Inactive.UnionWith(new[] { "ButtonBase.notification", "ButtonBase.focus", "MonoFrame" });
        // These fields are left empty.
        SceneFiller.Empty.UnionWith(new[]
        {
            "WeaponAttachmentController.asset", "WeaponAttachmentController.asset2", "WeaponAttachmentController.assetBonus",
            "PassiveManager.PackCharEquiped", "PassiveManager.PackWeaEquiped1", "PassiveManager.PackWeaEquiped2"
        });
        // The area tables are filled after the common ones, so any key an area assigns again
        // through the indexer replaces the common entry.
        ArrangeBattle();
        ArrangeHome();
        ArrangeTutorial();
    }

    // What each area's scenes and prefabs hold, in a file of its own (start/Battle.cs, start/Home.cs, start/Tutorial.cs).
    static partial void ArrangeBattle();

    static partial void ArrangeHome();

    static partial void ArrangeTutorial();

    static partial void BuildSplashParts();

    static partial void BuildSplashTutorial();

    static partial void BuildBattle(GameManager game);

    static partial void BuildHome(GameManager game);

    static partial void BuildTutorial(GameManager game);

    /// <summary>
    /// Builds a blank equip asset for one sword: its Id string, its number, and one hook whose
    /// template attachment is an empty string.
    /// </summary>
    private static WeaponEquipAsset EquipAsset(string id, int weapon)
    {
        var asset = ScriptableObject.CreateInstance<WeaponEquipAsset>();
        asset.Id = id;
        asset.n_ID = weapon;
        asset.hooks = new List<EquipHook> { new EquipHook { templateAttachment = string.Empty } };
        return asset;
    }

    private static void Set(object owner, string name, object value)
    {
        // Finds the field by the same rules as Field; the value must be assignable to the field's
        // type, or SetValue throws.
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
    }

    /// <summary>
    /// Creates count children named after the type plus an index. For example,
    /// Items&lt;StoryMapBossItem&gt;(map, 5) creates StoryMapBossItem0 through StoryMapBossItem4.
    /// </summary>
    private static T[] Items<T>(Component parent, int count) where T : Component
    {
        var items = new T[count];
        for (var i = 0; i < count; i++)
        {
            items[i] = SceneFiller.Child<T>(typeof(T).Name + i, parent.transform);
        }

        return items;
    }

    private static void BuildLogo()
    {
        SceneFiller.Root<LogoScene>("Logo");
        var preload = SceneFiller.Root<BaseServicePreload>("ServicePreload");
        foreach (var flag in new[] { "preloadAds", "preloadFirebase", "preloadRemoteConfig" })
        {
            // The three preload flags are private fields, so they are set to true through
            // reflection.
            typeof(BaseServicePreload).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(preload, true);
        }

        // Activated only after both roots exist.
        SceneFiller.Activate();
    }

    private static void BuildSplash()
    {
        SceneFiller.Root<SplashScene>("Splash");
        SceneFiller.Root<Global>("Global");
        SceneFiller.Root<DataManager>("DataManager");
        SceneFiller.Root<SoundManager>("SoundManager");
        SceneFiller.Root<Popup>("Popup");
        SceneFiller.Root<LoadingIcon>("LoadingIcon");
        SceneFiller.Root<NotificationText>("NotificationText");
        SceneFiller.Root<NotificationController>("NotificationController");
        SceneFiller.Root<ProCamera2DTransitionsFX>("TransitionsFX");
        // The callback finds Global and Popup through SceneFiller.Find, so it relies on the roots
        // created above.
        SceneFiller.Activate(() =>
        {
            // The prefab cache holds one prefab per hero and pet skin, named as PrefabCache looks them up.
            var cache = SceneFiller.Find<Global>().PrefabCache;
            var heroes = Resources.Load<GCharacterData>("Data/CharacterData").ListData.Datas;
            var pets = Resources.Load<GPetData>("Data/PetData").ListData.Datas;
            // Names join the hero ID and skin Id: hero 1's skin 2 becomes "CharacterUI1_2".
            cache.CharacterUI = SceneFiller.Prefabs(heroes.SelectMany(c => c.ListSkin.Select(s => "CharacterUI" + c.ID + "_" + s.Id)), new[] { typeof(SkeletonGraphic) });
            // The two names after the component types appear to create the children
            // R_Hand_Sword_Box and Push_Box. BuildSplashParts later finds R_Hand_Sword_Box on each
            // of these heroes.
            cache.CharacterIngame = SceneFiller.Prefabs(heroes.SelectMany(c => c.ListSkin.Select(s => "CharacterIngame" + c.ID + "_" + s.Id)),
                new[] { typeof(SkeletonAnimation), typeof(WeaponAttachmentController) }, "R_Hand_Sword_Box", "Push_Box");
            foreach (var hero in cache.CharacterIngame)
            {
                // The skin of the skeleton that holds the placeholder sword attachments.
                hero.GetComponent<WeaponAttachmentController>().templateSkinName = "template";
            }

            // Pets are named the same way from the pet ID and skin ID, with the prefixes PetUI and
            // PetIngame.
            cache.PetUI = SceneFiller.Prefabs(pets.SelectMany(c => c.ListSkin.Select(s => "PetUI" + c.ID + "_" + s.ID)), new[] { typeof(SkeletonGraphic) });
            cache.PetInGame = SceneFiller.Prefabs(pets.SelectMany(c => c.ListSkin.Select(s => "PetIngame" + c.ID + "_" + s.ID)), new[] { typeof(PetBase) });

            // The rate popup's five stars, numbered.
            var stars = Field<MyToggle[]>(SceneFiller.Find<Popup>().RatePopup, "stars");
            for (var i = 0; i < stars.Length; i++)
            {
                // The stars are numbered from 0, so the fifth star has Index 4.
                stars[i].Index = i;
            }

            // The open-chest popup's received items sit in a scroll view's content.
            var open = cache.OpenChestPopup.GetComponent<OpenChestPopup>();
            var received = Field<RectTransform>(open, "receivedContent");
            // Builds the chain Scroll → Viewport → receivedContent. BuildHome later reaches the
            // viewport and the ScrollRect through content.parent and viewport.parent; the false
            // keeps the content's local layout instead of its world position.
            var scroll = SceneFiller.Child<ScrollRect>("Scroll", open.transform, true);
            received.SetParent(SceneFiller.Child<RectTransform>("Viewport", scroll.transform, true), false);
            scroll.content = received;

            // The data manager holds one equip asset per sword (and sword 22's bonus piece), each with a blank hook: no skeleton art ships.
            var swords = Resources.Load<GWeaponData>("Data/WeaponData").Datas;
            // One asset per sword in the data order, with the extra "22B" asset appended last.
            SceneFiller.Find<DataManager>().WeaponEquipAssetData = swords.Select(w => EquipAsset(w.n_Id.ToString(), w.n_Id)).Append(EquipAsset("22B", 22)).ToArray();

            // The sprite cache holds each sword skin's sprite, named as SpriteCache looks it up.
            Set(SceneFiller.Find<Global>().SpriteCache, "swordSprites", swords.SelectMany(w => w.ListWeaponSkin.Select(k => "S" + w.n_Id + "_" + k.Id))
                .Select(Resources.Load<Sprite>).ToArray());
            // Runs after cache.CharacterIngame is set, because BuildSplashParts iterates it.
            BuildSplashParts();
            BuildSplashTutorial();
        });
    }

    private static void BuildGame()
    {
        var game = SceneFiller.Root<GameManager>("GameManager");
        var camera = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.SetParent(game.transform, false);
        game.MainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<ProCamera2DTransitionsFX>();
        camera.AddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
        game.CanvasBossPrefab = SceneFiller.Prefab<CanvasBossAppear>("CanvasBoss");
        var ui = SceneFiller.Root<Menu>("UI", "UI");
        ui.gameObject.AddComponent<HomeScene>();
        SceneFiller.Root<CanvasLoading>("CanvasLoading");
        SceneFiller.Root<NotificationText>("NotificationText");
        SceneFiller.Root<NotificationController>("NotificationController");
        var ingame = SceneFiller.Root<MapManager>("Ingame", "Ingame");
        // Each in-game system gets its own object, named after its type, under the Ingame root.
        foreach (var type in new[] { typeof(PlayerController), typeof(TextDamageController), typeof(EffectManager), typeof(DropItemSystem), typeof(ItemCollector), typeof(GameStats) })
        {
            new GameObject(type.Name, type).transform.SetParent(ingame.transform, false);
        }

        // The object is tagged PlayerHPBar.
        new GameObject("PlayerHPBar", typeof(PlayerHPBar)) { tag = "PlayerHPBar" }.transform.SetParent(ingame.transform, false);
        // The battle's panels belong to the in-game objects, which the home screen hides.
        new GameObject("MenuEndGame", typeof(Canvas), typeof(MenuEndGame)).transform.SetParent(ingame.transform, false);
        SceneFiller.Activate(() =>
        {
            // The story map holds nine level items and a boss and a special item per zone of the data.
            var map = SceneFiller.Find<StoryMapSelection>();
            // The zone count is the number of map entries. With 5 zones this gives 45 level items,
            // 5 boss items and 5 special items.
            var zones = Resources.Load<SMMapSelectionData>("Data/SMMapSelectionData").ListMap.Count;
            Set(map, "normalMapItems", Items<StoryMapNormalItem>(map, 9 * zones));
            Set(map, "bossMapItems", Items<StoryMapBossItem>(map, zones));
            var special = Items<StoryMapSpecialItem>(map, zones);
            for (var i = 0; i < zones; i++)
            {
                // The cast is i + 1 because ZoneName starts at 1, so the item at index 0 gets
                // (ZoneName)1.
                special[i]._zoneName = (ZoneName)(i + 1);
            }

            Set(map, "specialMapItems", special);
            var scroll = SceneFiller.Child<ScrollMapController>("ScrollMap", map.transform);
            // The zone rects are named Zone1 through ZoneN, one per zone.
            Set(scroll, "zones", Enumerable.Range(1, zones).Select(z => SceneFiller.Child<RectTransform>("Zone" + z, scroll.transform)).ToArray());

            // The brief's cards sit in its scroll view's content, a horizontal layout.
            var brief = SceneFiller.Find<Brief47Panel>();
            // Relies on the ScrollRect that Arrange's "Brief47Panel" entry puts on the panel.
            var content = brief.GetComponent<ScrollRect>().content;
            content.gameObject.AddComponent<HorizontalLayoutGroup>();
            Set(brief, "container", content);

            // The battle's pause and debug buttons call the controller, as the scene wires them.
            var buttons = game.ButtonController;
            buttons.ButtonPause.onClick.AddListener(buttons.OnButtonPauseClicked);
            buttons.ButtonInGameDebug.onClick.AddListener(buttons.OnButtonDebugClicked);

            // The hero's passive pack holds three cooldown icons; each sword's pack three slots with the icon as first child.
            for (var i = 0; i < 3; i++)
            {
                SceneFiller.Child<CoolDownPassive>("CoolDown" + i, buttons.PackPassiveChar);
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, buttons.PackPassiveWea1.transform));
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, buttons.PackPassiveWea2.transform));
            }

            // Battle, home and tutorial are built in that order, after the story map and the
            // buttons above. BuildHome uses the popup's scroll chain that BuildSplash created.
            BuildBattle(game);
            BuildHome(game);
            BuildTutorial(game);
        });
    }
}
