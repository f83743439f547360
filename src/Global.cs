/*
 * Keeps one persistent Global object that holds the current game state, game mode, enemy mode and
 * chosen special zone, and switches the scene between home UI and battle. Init or Awake sets
 * Instance, and the object survives scene loads. LoadVariables must run before GoHomeScene or
 * GoGameScene, because both use the cached UI root, in-game root and camera. SetSpecialMode and
 * SetGameMode choose what GoGameScene starts, and GoHomeScene may end with ShowRate's rating
 * prompt.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public enum GameMode
{
    NormalMode = 0,
    Normal = NormalMode,
    SpecialMode = 1,
    MiniMode = 2,
    Tutorial = 3,
    Atlantic = 4
}

public enum EnemyMode
{
    Easy = 0,
    Ease = 0,
    Hard = 1,
    Hell = 2
}

public class Global : MonoBehaviour
{
    public static Global Instance { get; private set; }
    public ScreenRatio ScreenRatio { get; private set; }
    public SpriteCache SpriteCache;
    public PrefabCache PrefabCache;
    public GameConfig GameConfig;
    public GameState GameState { get; private set; }
    public GameMode GameMode { get; private set; }
    public EnemyMode EnemyMode { get; private set; }
    /// <summary>
    /// Despite the name, this holds the Time.time of the last tracking mark, and TrackingSession
    /// measures play time from it.
    /// </summary>
    public float GameFocusTotalTime { get; private set; }
    
    GameObject ingameObj;
    GameObject uiObj;
    Com.LuisPedroFonseca.ProCamera2D.ProCamera2D camera;
    /// <summary>
    /// Set by SetSpecialMode and read by GoGameScene to choose the special zone to load and to
    /// charge its ticket.
    /// </summary>
    public ZoneName zoneClicked;

    /// <summary>
    /// Creates the holder object only when no instance exists; later calls return at once.
    /// </summary>
    public static void Init()
    {
        if (Instance != null) {
            return;
        }

        Instance = new GameObject("Global").AddComponent<Global>();
        Instance.InitData();
    }

    void Awake()
    {
        // A second Global component does not replace Instance, and it is not destroyed here.
        if (Instance == null)
        {
            Instance = this;
            InitData();
        }
        
        GameFocusTotalTime = 0f;
    }

    void InitData()
    {

        ScreenRatio = Utilities.GetRatio();
        SetGameMode(GameMode.NormalMode);
        DontDestroyOnLoad(gameObject);
    }
    
    public void TrackingSession()
    {
        // Example: with the mark at 30 and Time.time at 100, 70 is added to the stored total and
        // the mark moves to 100, so the same span is never counted twice.
        var time = Time.time - GameFocusTotalTime;
        PrefData.TrackingPlayTotalTime += time;
        Tracking.TrackingSession();
        
        GameFocusTotalTime = Time.time;
    }

    public void LoadVariables()
    {
        // Finds both roots by tag, so the tagged objects must exist when this runs, and
        // GameManager.Instance must already have its main camera.
        ingameObj = GameObject.FindGameObjectWithTag("Ingame");
        uiObj = GameObject.FindGameObjectWithTag("UI");
        camera = GameManager.Instance.MainCamera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
    }

    public void SetGameState(GameState state)
    {
        if (state == GameState) return;
        GameState = state;
    }
    
    public void SetSpecialMode(ZoneName indexZone)
    {
        PrefData.CurrentZone = (int)indexZone;
        zoneClicked = indexZone;
        SetGameMode(GameMode.SpecialMode);
    }
    
    public void SetGameMode(GameMode mode)
    {
        if (mode == GameMode) return;
        GameMode = mode;
    }
    
    public void SetEnemyMode(EnemyMode mode)
    {
        if (mode == EnemyMode) return;
        EnemyMode = mode;       
    }
    
    public void QuitGame()
    {
        // The session is recorded before the Android exit call, so the last span of play is saved.
        TrackingSession();
        
        (new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity")).Call("vivoExit");
    }

    public void GoHomeScene(bool showPrebattle = false)
    {
        SoundManager.instance.StopIngameBgm();
        SoundManager.instance.PlayLobbyBgm();
        SetGameState(GameState.HomeUIs);
        uiObj.SetActive(true);
        ingameObj.SetActive(false);

        camera.UpdateScreenSize (9.6f, 0.1f, Com.LuisPedroFonseca.ProCamera2D.EaseType.EaseIn);
        Singleton<PassiveManager>.Instance.DestroyPassive();
        // ShowRate returns early in normal mode, so only the other modes can reach the prompt from
        // here.
        if (!showPrebattle || GameMode == GameMode.SpecialMode)
            ShowRate();
        EventDispatcher.Dispatch(EventKey.OnUpdateAchievement);
    }
    
    public void GoGameScene()
    {
        SetGameState(GameState.Playing);
        camera.UpdateScreenSize (6.5f, 0.1f, Com.LuisPedroFonseca.ProCamera2D.EaseType.EaseOut);
        // Tutorial leaves this false, so passives are not applied for it.
        bool goTobattle = false;

        switch (GameMode)
        {
            case GameMode.NormalMode:
                {
                    GameManager.Instance.GoToStoryModeGamePlay();
                    goTobattle = true;
                    break;
                }
            case GameMode.SpecialMode:
                {
                    GameManager.Instance.GoToSpecialModeGamePlay((int)zoneClicked);
                    // The special ticket is spent here, when the battle starts, not when the zone
                    // button is clicked.
                    PrefData.MinusPlaySpecialTimes(zoneClicked);
                    EventDispatcher.Dispatch(EventKey.GoSpecialMap, zoneClicked);
                    goTobattle = true;
                    break;
                }
            case GameMode.MiniMode:
                {
                    GameManager.Instance.GoToMiniModeGamePlay();
                    goTobattle = true;
                    break;
                }
            case GameMode.Tutorial:
                {
                    GameManager.Instance.GoTutorialGamePlay();
                    break;
                }
            default:
                {
                    GameManager.Instance.GoToStoryModeGamePlay();
                    goTobattle = true;
                    break;
                }
        }
        
        
        uiObj.SetActive(false);
        ingameObj.SetActive(true);
        Singleton<StatsCharacterManager>.Instance.Init();

        if (goTobattle)
        {
            EventDispatcher.Dispatch(EventKey.OnApplyPassive);
        }
    }

    public void GoGameScene(GameMode mode)
    {
        SetGameMode(mode);
        GoGameScene();
    }
    
    public void ShowRate()
    {        
        var t = RatePopup.GetTimeFromLastShowToNow();
        // A call that comes too soon also clears CanShowRatePopup, which blocks the prompt until
        // that flag is set true again.
        if (t > 14f)
        {
                // Every gate must pass: a mode other than normal, menu and popup present, network
                // available, no menu or popup frame open, and the flag allowing a prompt.
                if (GameMode != GameMode.NormalMode && Menu.Instance != null && Popup.Instance != null && Utilities.IsNetworkAvailable() && !Menu.Instance.AnyFrameActive() && !Popup.Instance.AnyFrameActive() && PrefData.CanShowRatePopup)
                {
                    var yearResetRate = 2019;
                    var dateReset = new System.DateTime(yearResetRate, 6, 15); 
                    // Turns a fixed reset moment into Unix seconds so it can be compared with
                    // LastShowRate.
                    System.TimeSpan diff = dateReset.Subtract (new System.DateTime (1970, 1, 1));
                    var totalSeconds = (int)diff.TotalSeconds;
                    
                    var condLastLessThanTime = PrefData.LastShowRate < totalSeconds;

                    // The regular prompt shows at most three times before the rating is done. With
                    // counts 0, 1 and 2 it shows; at 3 it stops.
                    if (PrefData.RatePopupDone == false && PrefData.ShowRatePopupTimes < 3)
                    {
                        PrefData.ShowRatePopupTimes++;
                        PrefData.LastShowRate = Utilities.GetCurrentUnixTime();
                        PrefData.LastShowRateCurrentLevel = PrefData.CurrentLevel;           
                        // Each shown prompt records its time and level and clears the flag, so it
                        // cannot appear again on the next call.
                        PrefData.CanShowRatePopup = false;
                        Popup.Instance.ShowPopup<RatePopup>(Popup.Instance.RatePopup.gameObject, false);
                    }
                    else if(PrefData.RatePopupDone && PrefData.ShowRatePopupBonusTimes < 1)
                    {
                        if (condLastLessThanTime)
                        {
                            PrefData.ShowRatePopupBonusTimes++;
                            PrefData.LastShowRate = Utilities.GetCurrentUnixTime();
                            PrefData.LastShowRateCurrentLevel = PrefData.CurrentLevel; 
                            PrefData.CanShowRatePopup = false;
                            Popup.Instance.ShowPopup<RatePopup>(Popup.Instance.RatePopup.gameObject, true);
                        }
                    }
                }
        }
        else
        {
            PrefData.CanShowRatePopup = false;
        }
    }
}
