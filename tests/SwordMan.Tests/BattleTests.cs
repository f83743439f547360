using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleProbe : GameTest
{
    private readonly ITestOutputHelper output;
    public BattleProbe(ITestOutputHelper output) { this.output = output; }

    private static PlayerController StartBattle()
    {
        PrefData.PlayedTutorial = true;
        LoadData();
        var game = SceneFiller.Root<GameManager>("GameManager");
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.SetParent(game.transform, false);
        game.MainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
        var ui = SceneFiller.Root<MenuEndGame>("UI", "UI");
        SceneFiller.Root<CanvasLoading>("CanvasLoading").transform.SetParent(ui.transform, false);
        var ingame = SceneFiller.Root<MapManager>("Ingame", "Ingame");
        foreach (var type in new[] { typeof(PlayerController), typeof(TextDamageController), typeof(EffectManager), typeof(DropItemSystem), typeof(ItemCollector), typeof(GameStats) })
        {
            var child = new GameObject(type.Name);
            child.SetActive(false);
            child.transform.SetParent(ingame.transform, false);
            if (type == typeof(PlayerController))
            {
                child.AddComponent<Rigidbody2D>();
                child.AddComponent<AudioSource>();
            }

            child.AddComponent(type);
            child.SetActive(true);
        }

        new GameObject("PlayerHPBar", typeof(PlayerHPBar)) { tag = "PlayerHPBar" }.transform.SetParent(ui.transform, false);
        SceneFiller.Activate(() =>
        {
            var pack = game.ButtonController.PackPassiveChar;
            for (var i = 0; i < 3; i++)
            {
                SceneFiller.Child<CoolDownPassive>("CoolDown" + i, pack);
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, game.ButtonController.PackPassiveWea1.transform));
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, game.ButtonController.PackPassiveWea2.transform));
            }
        });
        EngineHost.Step();
        Global.Instance.LoadVariables();
        Global.Instance.GoGameScene(GameMode.NormalMode);
        EngineHost.RunFor(1f);
        return PlayerController.Instance;
    }

    [Fact]
    public void Probe()
    {
        var player = StartBattle();
        output.WriteLine("state " + Global.Instance.GameState + " player " + player + " hp " + player.CurrentHP);
        foreach (var e in EngineHost.Exceptions) output.WriteLine(e.ToString());
    }
}
