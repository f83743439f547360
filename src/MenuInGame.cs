/*
 * Switches the in-game screen among the play, pause, win, game-over, revive and resume panels by
 * passing each serialized panel to the Show method inherited from HUD. The first object to run
 * OnAwake becomes the static Instance, so other code can reach it without a reference.
 */
using Sydelio.Common;
using UnityEngine;

public class MenuInGame : HUD
{
    [Header("Panel")] [SerializeField] public IngamePanel IngamePanel;
    [SerializeField] public GameWinPanel GameWinPanel;
    [SerializeField] private GameOverPanel GameOverPanel;
    [SerializeField] private GameRevivePanel GameRevivePanel;
    [SerializeField] private GamePausePanel GamePausePanel;
    [SerializeField] private GameResumePanel GameResumePanel;

    public static MenuInGame Instance { get; private set; }

    protected override void OnAwake()
    {
        // A later copy never replaces the first one.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowPausePanel()
    {
        Show(GamePausePanel);
    }

    public void ShowIngamePanel()
    {
        Show(IngamePanel);
        // Only the play panel also calls ShowBackground(false).
        ShowBackground(false);
    }

    public void ShowGameOverPanel()
    {
        Show(GameOverPanel);
    }

    public void ShowGameWinPanel()
    {
        Show(GameWinPanel);
    }

    public void ShowGameRevivePanel()
    {
        Show(GameRevivePanel);
    }

    public void ShowGameResumePanel(System.Action callback = null)
    {
        Show(GameResumePanel, callback);
    }
}
