// The start: plays the host's part. It registers a builder for each scene of SceneDefined, loads
// scene 0, runs frames, plays the taps that a player would (the logo's end, Play on the splash) and
// prints what the game shows on the way. It exits 0 once the home screen is up.
using System;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const float LogoSeconds = 2f;
    private const float TimeoutSeconds = 120f;

    public static int Main()
    {
        try
        {
            RegisterScenes();
            Console.WriteLine(Boot() ? "Home screen is up." : "The home screen did not come up.");
            return HomeScene.Instance != null && EngineHost.Exceptions.Count == 0 ? 0 : 1;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return 1;
        }
    }

    public static void RegisterScenes()
    {
        EngineHost.RegisterScene((int)SceneDefined.Index.Logo, BuildLogo);
        EngineHost.RegisterScene((int)SceneDefined.Index.Splash, BuildSplash);
        EngineHost.RegisterScene((int)SceneDefined.Index.Game, BuildGame);
    }

    /// <summary>Loads scene 0 and plays until the home screen is up; prints what is shown on the way.</summary>
    public static bool Boot()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)SceneDefined.Index.Logo);
        string scene = null;
        var homeFrames = 0;
        string splashText = null;
        var logoEnd = LogoSeconds;
        var tapped = false;
        while (Time.unscaledTime < TimeoutSeconds)
        {
            EngineHost.Step();
            foreach (var e in EngineHost.Exceptions)
            {
                throw new Exception("The game threw", e);
            }

            var logo = UnityEngine.Object.FindObjectOfType<LogoScene>();
            var splash = UnityEngine.Object.FindObjectOfType<SplashScene>();
            var active = logo != null ? "Logo" : splash != null ? "Splash" : GameManager.Instance != null ? "Game" : scene;
            if (active != scene)
            {
                scene = active;
                Console.WriteLine("Scene " + scene);
            }

            if (logo != null && Time.unscaledTime >= logoEnd)
            {
                logoEnd = float.MaxValue;
                logo.ShowSplash();
            }

            if (splash != null)
            {
                var text = Field<TMP_Text>(splash, "loadingText").text;
                if (text != splashText)
                {
                    splashText = text;
                    Console.WriteLine("Splash: " + text);
                }

                var play = Field<Button>(splash, "playBtn");
                if (!tapped && play.interactable)
                {
                    tapped = true;
                    Console.WriteLine("Tap Play");
                    play.onClick.Invoke();
                }
            }

            homeFrames = HomeScene.Instance != null && Global.Instance.GameState == GameState.HomeUIs ? homeFrames + 1 : 0;
            if (homeFrames > 30)
            {
                PrintHome();
                return true;
            }
        }

        return false;
    }

    private static void PrintHome()
    {
        Console.WriteLine("Home buttons (notification dot):");
        foreach (var field in typeof(HomeScene).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.GetValue(HomeScene.Instance) is ButtonBase button)
            {
                var dot = button.transform.Find("notification");
                Console.WriteLine("  " + field.Name + (dot != null && dot.gameObject.activeSelf ? " (•)" : string.Empty));
            }
        }

        Console.WriteLine("Coins " + PrefData.CurrentCoin + ", gems " + PrefData.CurrentGem + ", flags " + PrefData.CurrentFlag
            + ", spells " + PrefData.CurrentSpellsSword + "/" + PrefData.CurrentSpellsHero + "/" + PrefData.CurrentSpellsPet);
        Console.WriteLine("Zone " + PrefData.CurrentZone + ", level " + PrefData.CurrentLevel + ", tutorial played " + PrefData.PlayedTutorial);
    }

    private static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    private static void BuildLogo()
    {
        SceneFiller.Root<LogoScene>("Logo");
        var preload = SceneFiller.Root<BaseServicePreload>("ServicePreload");
        foreach (var flag in new[] { "preloadAds", "preloadFirebase", "preloadRemoteConfig" })
        {
            typeof(BaseServicePreload).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(preload, true);
        }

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
        SceneFiller.Activate();
    }

    private static void BuildGame()
    {
        var game = SceneFiller.Root<GameManager>("GameManager");
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.SetParent(game.transform, false);
        game.MainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        game.CanvasBossPrefab = SceneFiller.Prefab<CanvasBossAppear>("CanvasBoss");
        var ui = SceneFiller.Root<Menu>("UI", "UI");
        ui.gameObject.AddComponent<HomeScene>();
        SceneFiller.Root<MenuEndGame>("MenuEndGame").transform.SetParent(ui.transform, false);
        SceneFiller.Root<CanvasLoading>("CanvasLoading").transform.SetParent(ui.transform, false);
        var ingame = SceneFiller.Root<MapManager>("Ingame", "Ingame");
        foreach (var type in new[] { typeof(PlayerController), typeof(TextDamageController), typeof(EffectManager), typeof(DropItemSystem), typeof(ItemCollector), typeof(GameStats) })
        {
            new GameObject(type.Name, type).transform.SetParent(ingame.transform, false);
        }

        new GameObject("PlayerHPBar", typeof(PlayerHPBar)) { tag = "PlayerHPBar" }.transform.SetParent(ui.transform, false);
        SceneFiller.Activate();
    }
}
