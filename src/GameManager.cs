/*
 * Runs one game scene: it switches between the home screens and play, loads level prefabs, places
 * the player and keeps the camera and off-screen enemies in step while playing. Each entry point
 * (story, special, mini mode, tutorial) first shows the loading canvas, then its callback builds
 * the map path, starts SpawnMap, resets the player, refreshes the background, turns camera follow
 * on and shows the buttons. Game mode and game state are stored on Global, so every read or write
 * here goes through it. Death, revive, replay, pause and going home change that shared state and
 * clear the current map, drop areas and enemy list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Firebase.RemoteConfig;
using Sydelio.Common;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    [Header("---> Minimode defend <---")] public Transform TargetOfEnemy;


    /// <summary>
    /// Level number that gets the boss music in story and special play; it is compared with
    /// PrefData.CurrentLevel, not with _currentLevel.
    /// </summary>
    private const int MapBossLevel = 10;
    public static ScreenRatio ScreenRatio => Global.Instance.ScreenRatio;

    public static GameManager Instance { get; private set; }

    [Header("---> Settings <---")] public GameSettingData SettingData;

   
    
    /// <summary>
    /// Whether a result screen is up; ResetMap, ReplayAction and Revive set it back to false.
    /// </summary>
    [SerializeField] private bool _isInResult;

    [Space(10)]
    [Header("---> Camera <---")]
    public Camera MainCamera;
   
    /// <summary>
    /// Half the visible width in world units, set once in Start.
    /// </summary>
    public float camWidth = 0;

    //GameMode
    public GameMode gameMode
    {
        get => Global.Instance.GameMode;
        set => Global.Instance.SetGameMode(value);
    }

    public GameState gameState
    {
        get => Global.Instance.GameState;
        set => Global.Instance.SetGameState(value);
    }

    [Header("---> Game Layer <---")]
    public LayerMask _groundMask;

    public LayerMask _characterSwordMask;

    public LayerMask _characterMask;

    public LayerMask _enemyBodyMask;

    public LayerMask _deadZone;

    public LayerMask _enemyDamageMask;

    public LayerMask _ItemsMask;
    
    
     public LayerMask _TargetOfEnemy;


    [Header("---> Drop Areas <---")]
    public Transform DropItemsTran;

    public Transform CoinAreaTran;

    public Transform TextEffectAreaTran;

    [Header("---> Map Settings <---")]
    public MapInformation MapData = null;

    public Transform mapSpawnTrans;

    [Header("---> Character Refs <---")]
    public PlayerController playerController;

    public PlayerButtonController ButtonController;

    private int _textSortLayer;
    /// <summary>
    /// Only the setter checks the bound: once the stored value reaches 32766, the next set stores 0
    /// and ignores the value passed in. Otherwise it stores the new value.
    /// </summary>
    public int TextSortLayer
    {
        set
        {
            if(_textSortLayer >= 32766)
            {
                _textSortLayer = 0;
                return;
            }

            if(_textSortLayer != value)
            {
                _textSortLayer = value;
            }
        }
        get => _textSortLayer;
    }

    [Header("---> UI <---")]
    public CanvasLoading CanvasLoading;

    public GameObject CanvasBossPrefab;

    [Header("---> Active Enemy <---")]
    public float _xRange;

    public float _yRange;

    /// <summary>
    /// Enemies handed over by AddEnemyToList, for the culling in Update; ResetMap clears it.
    /// </summary>
    List<Enemy> _enemiesList = new List<Enemy>();


    public int TutorialUIStep = 1;

    [Header("Background Manager")]
    [SerializeField] BackgroundManager _backgroundManager;

    /// <summary>
    /// Set by whichever map-path builder ran last and returned by GetCurrentLevelName.
    /// </summary>
    string _currentLevelName = string.Empty;

    int _currentZone = 1;

    public int CurrentZone
    {
        get => _currentZone;
    }

    int _currentLevel = 1;

    public int CurrentLevel
    {
        get => _currentLevel;
    }

    GameObject currentMap;

    /// <summary>
    /// Looks the component up again on every read. It needs a spawned map, because currentMap is
    /// null until SpawnMap instantiates one.
    /// </summary>
    public MapManager CurrentMapManager
    {
        get => currentMap.GetComponent<MapManager>();
    }

    [HideInInspector]
    public bool IsUIBusy = false;

    public void SetCameraGray(bool enable)
    {
        MainCamera.GetComponent<CameraFilterPack_Color_BrightContrastSaturation>().enabled = enable;
    }

    private GameObject _backgroundIngame;

    /// <summary>
    /// Sets the singleton before anything else reads it, starts in the home state and picks
    /// tutorial mode with the intro canvas if the tutorial was never played, normal mode if it was.
    /// OpenTimes goes up by one on each Awake.
    /// </summary>
    private void Awake()
    {
        LongClass.CreateInstance();

        Instance = this;
        Instance.gameState = GameState.HomeUIs;
        Application.targetFrameRate = 60;
        SetCameraGray(false);

        if (!PrefData.PlayedTutorial) //Chưa chơi
        {
            Global.Instance.SetGameMode(GameMode.Tutorial);
            var tut = Global.Instance.PrefabCache.CanvasIntro.Spawn(transform.parent);
        }
        else
        {
            Global.Instance.SetGameMode(GameMode.NormalMode);
        }

        PrefData.OpenTimes++;
    }
    private Coroutine _pushPlayTimeRoutine;

    private void OnEnable()
    {
        _pushPlayTimeRoutine = StartCoroutine(PushPlayTime());
    }

    private void OnDisable()
    {
        if (_pushPlayTimeRoutine != null)
        {
            StopCoroutine(_pushPlayTimeRoutine);
            _pushPlayTimeRoutine = null;
        }
    }

    /// <summary>
    /// Stored played minutes plus whole minutes since startup, with the fraction cut off. Example:
    /// stored 10 and Time.time 150 give 10 + 2 = 12.
    /// </summary>
    public int GetPlayedTime()
    {
        float seconds = 60;
        return PrefData.PlayedTime47 + (int)(Time.time / seconds);
    }

    /// <summary>
    /// Reports the played time, waits 60 seconds, then starts a fresh copy of itself and stores it,
    /// so OnDisable can stop whichever copy is running.
    /// </summary>
    IEnumerator PushPlayTime()
    {
        int playTimeReportDuration = 60;
        EventDispatcher.Dispatch(EventKey.AppPush, GetPlayedTime()); //send current play time to App
         yield return Yielder.Get(playTimeReportDuration);

            // Storing the new handle keeps _pushPlayTimeRoutine pointing at the live copy.
            // Stopping the old handle would not stop the loop.
            _pushPlayTimeRoutine = StartCoroutine(PushPlayTime());
        yield break;
    }

    // Use this for initialization
    private void Start()
    {
        var proCamera = ProCamera2DTransitionsFX.Instance;
        proCamera.TransitionEnter();

       
   
        // Orthographic size is half the view height, so aspect times size is half the width.
        // Example: aspect 1.78 and size 5 give about 8.9 units.
        camWidth = MainCamera.aspect * MainCamera.orthographicSize;
        SetCameraFollow(false);

        gameState = GameState.HomeUIs;

        playerController.Init(this);

      

    }

    // Update is called once per frame
    void Update()
    {
        // Camera handling and enemy culling run only while playing.
        if(gameState != GameState.Playing)
            return;
        
       FollowCamera();

        //Kiemtra thu xem enemy co o ngoai vung camera ko

        foreach(Enemy enemy in _enemiesList)
        {
            
            // Skips removed entries and frozen enemies, so a frozen enemy keeps whatever active
            // state it has.
            if(enemy == null || enemy.gameObject.isDestroyed() || enemy.IsFreezed)
                continue;

            
            // Both axes must be inside the range. Example: with _xRange 12, an enemy 13 units
            // right of the camera is turned off even when it is level with it.
            if(Mathf.Abs(enemy.transform.position.x - MainCamera.transform.position.x) < _xRange
                && Mathf.Abs(enemy.transform.position.y - MainCamera.transform.position.y) < _yRange)
            {
                if(!enemy.gameObject.activeSelf)
                {
                  enemy.gameObject.SetActive(true);   
                }
            }

            else
            {
                if(enemy.gameObject.activeSelf)
                {
                    enemy.gameObject.SetActive(false);
                }
            }
        }
     }


     /// <summary>
     /// Stops vertical follow while the player is off the ground or moving vertically by 0.1 or
     /// more and is still within 3.5 units of the camera height. In every other case vertical
     /// follow is on, using the smoothness from the settings.
     /// </summary>
     private void FollowCamera()
     {   
        if(!(playerController._isGrounded && Math.Abs(playerController.PlayerRigidbody.velocity.y) < 0.1f)
            && Mathf.Abs(playerController.transform.position.y - MainCamera.transform.position.y) < 3.5f)
        {
            ProCamera2D.Instance.FollowVertical = false;
        }

        else
        {
            ProCamera2D.Instance.FollowVertical = true;

            ProCamera2D.Instance.VerticalFollowSmoothness = SettingData.CamSetting.FollowYSmoothness;
            
        }       
    }

    /// <summary>
    /// Turns the loading canvas on first if it has no instance yet, because LoadingIn runs through
    /// that instance. The other entry points do the same.
    /// </summary>
    public void GoToMiniModeGamePlay()
    {
        if (!CanvasLoading.Instance)
        {
            CanvasLoading.gameObject.SetActive(true);
        }

        CanvasLoading.Instance.LoadingIn(GoMiniGame);        
    }

    /// <summary>
    /// StartCoroutine runs SpawnMap up to its first yield at once, so the new map and its
    /// StartPoint exist before ResetPlayer reads them, unless the prefab was not found.
    /// </summary>
    private void GoMiniGame()
    {
        StartCoroutine(SpawnMap(GetMapPathMiniMode()));

        ShowHowToPlayMiniMode();

        ResetPlayer();

        _backgroundManager.UpdateIngameBackground();

        SetCameraFollow(true);

        ButtonController.Show();

        SoundManager.instance.PlayIngameBgm();

        // Counts every mini mode start, including ones started through Replay, which takes a
        // different path and does not increment this.
        PrefData.MiniModePlayedTimes++;
    }

    /// <summary>
    /// Sets the level name and a level number from 1 to 3 for the selected mini mode and returns
    /// the Resources path, e.g. "Maps/Minimode/Level/Minimode_jump" for JUMPQUEST. Any other mode
    /// throws.
    /// </summary>
    private string GetMapPathMiniMode()
    {
        switch (Menu.Instance.MinimodePanel.currentMode)
        {
            case MiniModeType.DEFEND:
                _currentLevelName = "Minimode_defend";
                _currentLevel = 1;
                break;

            case MiniModeType.MATRIX:
                _currentLevelName = "Minimode_labyrinth";
                _currentLevel = 2;
                break;

            case MiniModeType.JUMPQUEST:
                _currentLevel = 3;
                _currentLevelName = "Minimode_jump";
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }

        string path = "Maps/Minimode/Level/" + _currentLevelName;

        return path;
    }

    /// <summary>
    /// Modes with no popup in the switch show nothing.
    /// </summary>
    private void ShowHowToPlayMiniMode()
    {
        switch (Menu.Instance.MinimodePanel.currentMode)
        {
            case MiniModeType.DEFEND:
                Global.Instance.PrefabCache.HowToPlayPopupMiniModeCuisine.Spawn();
                break;

            case MiniModeType.MATRIX:
                Global.Instance.PrefabCache.HowToPlayPopupMiniModeSky.Spawn();
                break;     
            
            case MiniModeType.JUMPQUEST:
                Global.Instance.PrefabCache.HowToPlayPopupMiniModeFrosty.Spawn();
                break;
        }
    }

    /// <summary>
    /// Saves items, coins and stats, adds the run's value to the season total for the selected
    /// mode, then shows win or lose.
    /// </summary>
    private void OnGameOverMiniMode()
    {
        SaveDataIngame();
        
        int goalItem = 0;

        int currentValue = playerController.GetCurrentValue();

        if (Menu.Instance.MinimodePanel.currentMode == MiniModeType.DEFEND)
        {
            goalItem = DataManager.instance.CurrentSeason.Target1No;
            PrefData.AddCurrentSeasonAmount("TARGET1_AMOUNT", currentValue);
        }
        else if (Menu.Instance.MinimodePanel.currentMode == MiniModeType.MATRIX)
        {
            goalItem = DataManager.instance.CurrentSeason.Target2No;
            PrefData.AddCurrentSeasonAmount("TARGET2_AMOUNT", currentValue);
        }

        else if (Menu.Instance.MinimodePanel.currentMode == MiniModeType.JUMPQUEST)
        {
            goalItem = DataManager.instance.CurrentSeason.Target3No;
            PrefData.AddCurrentSeasonAmount("TARGET3_AMOUNT", currentValue);
        }

        // If no branch matched, goalItem stays 0 and any value of zero or more counts as a win.
        bool isWin = (currentValue >= goalItem) ? true : false;

        MenuEndGame.Instance.ShowMiniResultPanel(
            isWin ? MiniResultPanel.ShowType.Win : MiniResultPanel.ShowType.Lose);

      
    }
    
    public void GoToSpecialModeGamePlay(int indexMap)
    {
        if (!CanvasLoading.Instance)
        {
            CanvasLoading.gameObject.SetActive(true);
        }

        CanvasLoading.Instance.LoadingIn(()=>GoSpecialStory(indexMap));
    }

    
    /// <summary>
    /// Sets special mode first, because SpawnMap reads the game mode while it runs.
    /// </summary>
    private void GoSpecialStory(int indexMap)
    {
        Instance.gameMode = GameMode.SpecialMode;
        
        StartCoroutine(SpawnMap(GetSpecialMapMode(indexMap)));

        ResetPlayer();

        _backgroundManager.UpdateIngameBackground();

        SetCameraFollow(true);

        ButtonController.Show();

        gameState = GameState.Playing;

        int currentLevelInt = PrefData.CurrentLevel;

        if (currentLevelInt == MapBossLevel)
        {
            SoundManager.instance.PlayIngameBossBgm();
        }
        else
        {
            SoundManager.instance.PlayIngameBgm();
        }
    }

    /// <summary>
    /// The zoneMap index chooses both the folder and the file, e.g. 3 gives
    /// "Maps/Zone3/Level/level_story_3". The UI gets the stored _currentZone as its zone.
    /// </summary>
    private string GetSpecialMapMode(int zoneMap)
    {
        MenuEndGame.Instance.IngamePanel.SetupStoryModeUI(_currentZone, zoneMap);

        _currentLevelName = $"level_story_{zoneMap}";

        string path = $"Maps/Zone{zoneMap}/Level/{_currentLevelName}";

        return path;
    }
    
    public void GoToStoryModeGamePlay()
    {
        if (!CanvasLoading.Instance)
        {
            CanvasLoading.gameObject.SetActive(true);
        }

        CanvasLoading.Instance.LoadingIn(GoStory);
    }

    /// <summary>
    /// Same order of steps as GoSpecialStory, but in normal mode with the stored zone and level.
    /// </summary>
    private void GoStory()
    {
        Instance.gameMode = GameMode.NormalMode;
        
        StartCoroutine(SpawnMap(GetMapPathStoryMode()));

        ResetPlayer();

        _backgroundManager.UpdateIngameBackground();

        SetCameraFollow(true);

        ButtonController.Show();

        gameState = GameState.Playing;

        int currentLevelInt = PrefData.CurrentLevel;

        if (currentLevelInt == MapBossLevel)
        {
            SoundManager.instance.PlayIngameBossBgm();
        }
        else
        {
            SoundManager.instance.PlayIngameBgm();
        }
    }

    /// <summary>
    /// Copies the saved zone into _currentZone, which CurrentZone and GetSpecialMapMode use later.
    /// Example: zone 2, level 5 gives "Maps/Zone2/Level/level2-5".
    /// </summary>
    private string GetMapPathStoryMode()
    {
        _currentZone = PrefData.CurrentZone;
        
        int currentLevelInt = PrefData.CurrentLevel;

        MenuEndGame.Instance.IngamePanel.SetupStoryModeUI(_currentZone, currentLevelInt);

        _currentLevelName = $"level{_currentZone}-{currentLevelInt}";

        string path = $"Maps/Zone{_currentZone}/Level/{_currentLevelName}";

        return path;
    }

    /// <summary>
    /// Zone and level are stored starting from 1, so the list indexes subtract 1. Missions already
    /// completed for the current enemy mode are skipped.
    /// </summary>
    public void UpdateMissionData()
    {
        foreach (SMMission data in DataManager.instance.MissionData.ListMissionData[PrefData.CurrentZone - 1]
            .ListLevelMission[PrefData.CurrentLevel - 1].ListMission)
        {
            EnemyMode currentMode = Global.Instance.EnemyMode;

            if (data.IsCompletedMission(currentMode))
            {
                continue;
            }

            SMMissionType missionType = data.Type;

            switch (missionType)
            {
                // Adds the count of the collected item with the matching id to the mission
                // progress.
                case SMMissionType.Collection:
                {
                    MaterialInfor it = playerController.collectedDropItems.Find(d => d.Id == data.TargetId);
                    if (it != null)
                    {
                        data.SetCurrentAmount(currentMode, data.GetCurrentAmount(currentMode) + it.Count);
                    }

                    break;
                }
                // Adds the count of every enemy stat entry with the target id.
                case SMMissionType.Kill:
                {
                    List<EnemyStats> results = GameStats.instance.GetEnemyStat();
                    foreach (EnemyStats result in results)
                    {
                        if (result.id == data.TargetId)
                        {
                            data.SetCurrentAmount(currentMode, data.GetCurrentAmount(currentMode) + result.count);
                        }
                    }

                    break;
                }
                // Progress is set to 1, not added, so entering a door any number of times counts
                // once.
                case SMMissionType.Discovery:
                {
                    if (playerController.EnteredDoor)
                    {
                        data.SetCurrentAmount(currentMode, 1);
                    }

                    break;
                }

                case SMMissionType.Coin:
                {
                    data.SetCurrentAmount(currentMode,
                        data.GetCurrentAmount(currentMode) + playerController.GetIntCoinTotal());
                    break;
                }
                // Any mission type not handled above throws, and the save below is then skipped.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Saves once after all missions are updated.
        DataManager.instance.SaveAllMissionData();
    }
    /// <summary>
    /// Rebuilds the list if it was nulled. E1X enemies are never added, so the culling in Update
    /// never touches them.
    /// </summary>
    public void AddEnemyToList(Enemy enemy)
    {
        if (_enemiesList is null)
        {
            _enemiesList = new List<Enemy>();
        }

        if (enemy.id != EnemyTypeID.E1X)
        {
            _enemiesList.Add (enemy);
        }
    }
    
    public void GoTutorialGamePlay()
    {
        if (!CanvasLoading.Instance)
        {
            CanvasLoading.gameObject.SetActive(true);
        }

        CanvasLoading.Instance.LoadingIn(GoTutorial);
    }
    
    private void GoTutorial()
    {
        StartCoroutine(SpawnMap(GetMapPathTutorial()));

        ResetPlayer();
        
        _backgroundManager.UpdateIngameBackground();

        SetCameraFollow(true);

        ButtonController.Show();

        ButtonController.FlickerButton(ButtonController.ButtonRight, 10, 0);

        SoundManager.instance.PlayIngameBgm();
    }
    
    private string GetMapPathTutorial()
    {
        _currentLevelName = "level-tutorial";

        MenuEndGame.Instance.IngamePanel.SetupTutorialModeUI();

        return "Maps/Tutorial/" + _currentLevelName;
    }

    public void SaveDataIngame()
    {
        playerController.SaveItemsAndCoins();
        GameStats.instance.SaveStats();

    }

    public void SetInResult(bool flag)
    {
        _isInResult = flag;
    }

    public bool GetInResult()
    {
        return _isInResult;
    }

    /// <summary>
    /// Shows the player and buttons again. A fresh start moves the player to the map's StartPoint,
    /// or to a fixed point when no map exists, and clears the revive count. A revive puts the
    /// player back where it died.
    /// </summary>
    public void ResetPlayer(bool revive = false, int hpPercent = 100)
    {
        if(!playerController.gameObject || !playerController.gameObject.activeSelf)
        {
            playerController.gameObject.SetActive(true);
        }

        ButtonController.Reset();
        ButtonController.Show();

        GameObject startPos = currentMap != null ? currentMap.transform.Find("StartPoint").gameObject : null;

        if (!revive)
        {
            // Turns the position limit off for a fresh start.
            playerController.SetLimitPosition(false, 0, 100);

            StaticParam.CountRevive = 0;

            playerController.transform.position = 
                startPos ? startPos.transform.position : new Vector3(-3.15f, -3.25f, 0);
        }
        else
        {
            playerController.transform.position = playerController.posDie;
        }

        playerController.Reset(revive, hpPercent);
    }

    //Boss
    public CanvasBossAppear SpawnBossCanvas()
    {
        var bossCanvas = CanvasBossPrefab.Spawn(transform.parent).GetComponent<CanvasBossAppear>();

        return bossCanvas;
    }

    #region About UI button


    /// <summary>
    /// Blocks UI input for 0.8 seconds.
    /// </summary>
    public void DelayClick()
    {
        StartCoroutine(SetUIBusy());
    }

    IEnumerator SetUIBusy()
    {
        IsUIBusy = true;
        // Uses real time, so the wait ends even while timeScale is near zero.
        yield return new WaitForSecondsRealtime(0.8f);
        IsUIBusy = false;
    }

    #endregion
    
    public string GetCurrentLevelName()
    {
        return _currentLevelName;
    }
    /// <summary>
    /// Turning follow off puts the camera back at the origin, 10 units behind the z=0 plane.
    /// Turning it on resets ProCamera2D so it snaps to its targets.
    /// </summary>
    public void SetCameraFollow(bool follow)
    {

        ProCamera2D.Instance.FollowVertical = follow;
        ProCamera2D.Instance.FollowHorizontal = follow;

        if(!follow)
        {
            MainCamera.transform.position = new Vector3(0, 0, -10);

        }
        else
        {
            ProCamera2D.Instance.Reset(true, false, true);
        }
    }

    public void ShakeCamera(int level)
    {
    }

    public void ShakeCameraLoop()
    {
        ShakeCamera();
    }

    private void ShakeCamera()
    {

    }

    public void ResetCameraPosition()
    {
        ProCamera2D.Instance.Reset(true, false, true);
    }
    #region Abour Map
    /// <summary>
    /// Destroys the map and empties the drop, coin and text containers and the enemy list. It does
    /// not touch mapSpawnTrans or the boss HP bar, which SpawnMap handles.
    /// </summary>
    public void ResetMap()
    {
        if (currentMap)
        {
            Destroy(currentMap);
        }
        MapData = null;

        if (DropItemsTran) DropItemsTran.ClearChilds();
        if (CoinAreaTran) CoinAreaTran.ClearChilds();
        TextEffectAreaTran.ClearChilds();
        _enemiesList.Clear();

        SetInResult(false);
    }

    /// <summary>
    /// Everything before the WaitUntil runs as soon as the coroutine starts: clearing old content,
    /// loading the prefab, instantiating it at the origin and reading MapInfo. Background refresh,
    /// asset unload and GC come afterwards.
    /// </summary>
    public IEnumerator SpawnMap(string path)
    {
        Debug.Log(" path ;  " + path);

        if (currentMap)
        {
            Destroy(currentMap);
        }

        if (mapSpawnTrans)
        {
            mapSpawnTrans.ClearChilds();
        }

        if (DropItemsTran)
        {
            DropItemsTran.ClearChilds();
        }

        if (CoinAreaTran)
        {
            CoinAreaTran.ClearChilds();
        }

        if (TextEffectAreaTran)
        {
            TextEffectAreaTran.ClearChilds();
        }

        MenuEndGame.Instance.ShowIngamePanel();
        MenuEndGame.Instance.IngamePanel.BossHPBar.gameObject.SetActive(false);
        var mapPref = Resources.Load<GameObject>(path);

        // A missing prefab sends the game home and closes the loading screen, so no map or MapData
        // is set.
        if (mapPref == null)
        {
            Debug.LogError("Map not found! Return Home Scene");
            Global.Instance.GoHomeScene();
            CanvasLoading.Instance.LoadingOut();
            yield break;
        }

        currentMap = Instantiate(mapPref, mapSpawnTrans);
        currentMap.transform.position = Vector3.zero;
        currentMap.SetActive(true);

        // MapData is filled only when the map has a MapManager. Otherwise it keeps its previous
        // value.
        var mapManager = CurrentMapManager;
        if (mapManager)
        {
            MapData = mapManager.MapInfo;
            mapManager.LoadMapPrefabs();
        }

        // Checks the stored mode. GoMiniGame does not set the mode itself, so the mini mode UI
        // only shows if the mode was already set to MiniMode.
        if (gameMode == GameMode.MiniMode)
        {
            MenuEndGame.Instance.IngamePanel.SetupMiniModeUI();
        }

        yield return new WaitUntil(() => currentMap != null);

        _backgroundManager.UpdateIngameBackground();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    #endregion

    #region App Pause/Focus Override

    // Application focus is a more natural way to cause pause as it will call when the user leaves the application
    // to use another one. It should work across most platforms, although in the editor it doesn't take effect when 
    // the game window surenders focus to the editor or some other application.
    void OnApplicationFocus(bool hasFocus)
    {
        Utilities.Log("Application focus " + hasFocus);
    }

    // Application pause is the best way to detect a true application pause, but this can be flakey on some platforms
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.LogError("GameManager.OnApplicationPause : 1  ");
        
        // Saves and tracks the session on every pause change, including on resume.
        DataManager.instance.SaveOnPause();
        
        Debug.LogError("GameManager.OnApplicationPause : 2  ");
        Utilities.Log("Application pause " + pauseStatus);
        
        Debug.LogError("GameManager.OnApplicationPause : 3  ");

        Global.Instance.TrackingSession();

        Debug.LogError("GameManager.OnApplicationPause : 4  ");

        // Opens the pause menu only when going to the background during normal or mini play and no
        // loading screen is showing.
        if (pauseStatus && gameState == GameState.Playing && gameMode != GameMode.Tutorial &&
            gameMode != GameMode.SpecialMode && !CanvasLoading.Instance.gameObject.activeSelf)
        {
            Debug.LogError("GameManager.OnApplicationPause : 5  ");
          
            Pause();
            
            Debug.LogError("GameManager.OnApplicationPause : 6  ");
        }
    }
    #endregion

    void OnApplicationQuit()
    {
        DataManager.instance.SaveOnQuit();
        // You can query the current time from the Time class to determine when in the game something happens
        // as an absolute time, compared to the realtimeSinceStartup value which derives from the main thread
        Utilities.Log("Application ending after " + Time.time + " seconds");
    }

    public void ResumeGame()
    {
        StartCoroutine(PauseWaitResume(3f));
    }

    /// <summary>
    /// Sets timeScale to 1e-7 and scales the wait by the same factor. Example: a delay of 3 gives
    /// 3e-7 scaled seconds, which at that time scale takes about 3 real seconds, then speed returns
    /// to 1.
    /// </summary>
    IEnumerator PauseWaitResume(float pauseDelay)
    {
        Time.timeScale = 0.0000001f;
        yield return new WaitForSeconds(pauseDelay * Time.timeScale);

        Time.timeScale = 1f;
        yield break;
    }

    /// <summary>
    /// Mini mode pauses through the result panel shown in its Pause type. Other modes use the
    /// normal pause panel. Both set the Pausing state.
    /// </summary>
    public void Pause()
    {
        if (gameMode  == GameMode.MiniMode)
        {
            MenuEndGame.Instance.ShowMiniResultPanel(MiniResultPanel.ShowType.Pause);
            gameState = GameState.Pausing;
        }
        else
        {
            MenuEndGame.Instance.ShowPausePanel();
            gameState = GameState.Pausing;
        }
    }

    public void ShowHowToPlay()
    {
        switch (gameMode)
        {
            case GameMode.MiniMode:
                ShowHowToPlayMiniMode();
                break;
        }
    }

    /// <summary>
    /// Sets time back to normal before the loading transition. For normal mode with showPrebattle,
    /// the equipment panel for the saved zone and level opens right away, before the loading
    /// callback runs.
    /// </summary>
    public void GoHome(bool showPrebattle = false)
    {
        Time.timeScale = 1;

        Instance.CanvasLoading.LoadingIn(() => GoHomeAction(showPrebattle));

        // if user in ScrollMap - phiêu lưu mode - want to go to PreBattle 
        if (showPrebattle && Global.Instance.GameMode == GameMode.NormalMode)
        {
            Menu.Instance.ShowEquipmentPanel(Menu.Instance.MapSelection.GetMapNormalItem(PrefData.CurrentZone, PrefData.CurrentLevel));
        }

        EventDispatcher.Dispatch(EventKey.OnGoHomeScene);
    }

    /// <summary>
    /// Runs behind the loading screen: hides the player, clears the map, turns camera follow off
    /// and returns to the home state before Global switches scenes.
    /// </summary>
    private void GoHomeAction(bool showPrebattle)
    {
        Instance.CanvasLoading.nextUI = CanvasLoading.LoadingNext.Home;

        playerController.gameObject.SetActive(false);

        ResetMap();
        SetCameraFollow(false);

        Instance.gameState = GameState.HomeUIs;

        ButtonController.Hide();

        Resources.UnloadUnusedAssets();

        Global.Instance.GoHomeScene(showPrebattle);
    }

    /// <summary>
    /// Mini mode always ends on its result screen. Otherwise the first death offers a revive, and a
    /// second death offers one only when gems cover ReviveGemCost2. After that, or without enough
    /// gems, the game over panel is shown.
    /// </summary>
    public void ShowGameOver()
    {
        ButtonController.Hide();
        Time.timeScale = 1;

        if (gameMode == GameMode.MiniMode)
        {
            OnGameOverMiniMode();
            return;
        }
        
        if (StaticParam.CountRevive == 0 || (StaticParam.CountRevive == 1 && PrefData.CurrentGem >= GameConfig.ReviveGemCost2))
        {
            MenuEndGame.Instance.ShowGameRevivePanel();
        }
        else
        {
            MenuEndGame.Instance.ShowGameOverPanel();
        }
    }

    public void Replay()
    {
        Time.timeScale = 1;
        CanvasLoading.Instance.LoadingIn(ReplayAction);
        EventDispatcher.Dispatch(EventKey.OnReplayGame);
    }

    /// <summary>
    /// Rebuilds the current mode's map: mini mode, tutorial, and all other modes (special mode
    /// included) through the saved story level. The spawn runs up to its first yield before
    /// ResetPlayer, so the player lands on the new StartPoint.
    /// </summary>
    private void ReplayAction()
    {
        playerController.gameObject.SetActive(false);
        _isInResult = false;
        ResetMap();
        StartCoroutine(gameMode == GameMode.MiniMode
            ? SpawnMap(GetMapPathMiniMode())
            : gameMode == GameMode.Tutorial
                ? SpawnMap(GetMapPathTutorial())
                : SpawnMap(GetMapPathStoryMode()));
      	ResetPlayer();
        SetCameraFollow(true);
        ResetCameraPosition();
        gameState = GameState.Playing;
    }

    /// <summary>
    /// The player is hidden before ResetPlayer, which shows it again at the death position with the
    /// given HP percent. allowCountRevive false gives a revive that does not count toward the limit
    /// in ShowGameOver.
    /// </summary>
    public void Revive(int hpPercent = 100, bool allowCountRevive = true)
    {
        playerController.gameObject.SetActive(false);

        ResetPlayer(true, hpPercent);

        if (allowCountRevive)
        {
            StaticParam.CountRevive++;
        }

        SetCameraFollow(true);

        ResetCameraPosition();

        // Set Active All thanh mau cua Boss Khi hoi sinh (ConditionBoss.UpdateState())
        if (MapData != null)
            if (MapData.Boss)
            {
                // Tells the map's boss that the player was revived, so it can restore its state
                // such as its health bar.
                Boss boss = MapData.Boss.GetComponent<Boss>();
                if (boss)
                {
                    MapData.Boss.GetComponent<Boss>().OnRevivalSuccess();

                }
            }

        gameState = GameState.Playing;
        SetInResult(false);

        // The event is sent after state and result flag are reset, so listeners see the game as
        // playing.
        EventDispatcher.Dispatch("OnGameRevival");
    }
}
