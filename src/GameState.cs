/*
 * The state of play that GameManager and Global keep. None is the state before anything is set;
 * Menu is the home screen under its older name, the same value as HomeUIs.
 */
public enum GameState
{
    None,
    HomeUIs,
    Menu = HomeUIs,
    Starting,
    Prepare,
    Playing,
    Pausing,
    Reviving,
    GameOver,
    WinGame
}
