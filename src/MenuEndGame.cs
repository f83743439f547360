using Sydelio.Common;
using UnityEngine;

public class MenuEndGame : HUD
{
    [Header("Panel")] 
    [SerializeField] private MiniResultPanel MiniResultPanel;

    [SerializeField] public IngamePanel IngamePanel;
    [SerializeField] public GameWinPanel GameWinPanel;
    [SerializeField] private GameOverPanel GameOverPanel;
    [SerializeField] private GameRevivePanel GameRevivePanel;
    [SerializeField] private GamePausePanel GamePausePanel;
    [SerializeField] private GameResumePanel GameResumePanel;

    public static MenuEndGame Instance { get; private set; }

    protected override void OnAwake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowPausePanel()
    {
        Show(GamePausePanel, null, false, false);
    }

    public void ShowMiniResultPanel(MiniResultPanel.ShowType showType)
    {
        Show(MiniResultPanel, showType, dismissCurrent: false);
    }

    public void ShowIngamePanel()
    {
        HideAll();
        Show(IngamePanel);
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
