/*
 * The splash-screen version of LoadingData. During local init it starts loading build scene 2 in
 * the background without activating it, creates pools, and initializes game data, while a label
 * cycles through loading dots. When data is ready, the label and play button are switched to play
 * mode. Pressing the button scales and fades the label, runs a camera exit transition, and then
 * lets the preloaded scene activate.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScene : LoadingData
{
    [SerializeField]
    private TMP_Text loadingText;

    [SerializeField]
    private Button playBtn;

    private AsyncOperation nextScene;

    protected override void Start()
    {
        // The button stays disabled until ReadyToPlay, and base.Start must still run to schedule
        // the login.
        playBtn.interactable = false;
        base.Start();
    }

    protected override void InitLocalData(Action completedCallback)
    {
        //load game scene 
        nextScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(2);
        // The loaded scene stays held back until IEGoToGame sets this flag to true.
        nextScene.allowSceneActivation = false;

        Global.Instance.PrefabCache.InitPoolPrefab();
        
        // Before the tutorial is played, all prefs are reset, but DataVersion is saved and
        // restored so it survives the reset.
        if (!PrefData.PlayedTutorial)
        {
            int dataVersion = PrefData.DataVersion;
            PrefData.ResetAllData();
            PrefData.DataVersion = dataVersion;
        }

        DataManager.instance.ShowServerMessage();
        // When DataManager invokes the callback, the base class stops the progress coroutine and
        // calls ReadyToPlay.
        DataManager.instance.InitData(completedCallback);
    }

    protected override void ReadyToPlay()
    {
        loadingText.text = "点击开始";
        playBtn.onClick.AddListener(OnClickPlayBtn);
        playBtn.interactable = true;
    }

    void OnClickPlayBtn()
    {
        StartCoroutine(IEGoToGame());
    }

    IEnumerator IEGoToGame()
    {
        loadingText.transform.DOScale(3f, 1f);
        loadingText.DOFade(0, 1f);
        playBtn.interactable = false;

        // Timeline: the label tween starts at 0 s, the camera exit starts at 0.35 s, and the scene
        // is released at 0.85 s.
        yield return new WaitForSeconds(0.35f);
        ProCamera2DTransitionsFX.Instance.TransitionExit();

        yield return new WaitForSeconds(0.5f);
        if (nextScene != null)
        {
            nextScene.allowSceneActivation = true;
        }

        ProCamera2DTransitionsFX.Instance.TransitionEnter();

    }

    protected override void ShowConfirmPopup(Action yesAction, Action noAction, string content, string header, string yesTitle = null, string noTitle = null)
    {
        Popup.Instance.ShowConfirmPopup(yesAction, noAction, content, header, false, yesTitle, noTitle);
    }

    protected override void ShowLoadingIcon()
    {
        LoadingIcon.Instance.Show();
    }

    protected override void HideLoadingIcon()
    {
        LoadingIcon.Instance.Hide();
    }

    /// <summary>
    /// Loops forever, showing 0 to 3 dots in steps of 0.35 s through one reused WaitForSeconds.
    /// Only the base class's StopCoroutine ends it.
    /// </summary>
    protected override IEnumerator IELoadingProgress()
    {
        if (loadingText == null)
        {
            yield break;
        }

        WaitForSeconds wait = new WaitForSeconds(0.35f);

        while (true)
        {
            loadingText.text = "加载数据";
            yield return wait;

            loadingText.text = "加载数据.";
            yield return wait;

            loadingText.text = "加载数据..";
            yield return wait;

            loadingText.text = "加载数据...";
            yield return wait;
        }
    }
}
