/*
 * A resume overlay. Show stores a callback taken from data, freezes time, shows a tap-to-continue
 * prompt and turns on tap-outside hiding. Hiding while active calls Resume, which sets the Playing
 * state, restores time scale 1, shows the in-game panel and then runs the callback.
 * IEResumeCounter counts down in real time, so it keeps running while the game clock is almost
 * stopped.
 */
using UnityEngine;
using System.Collections;
using Sydelio.Common;
using System;
using TMPro;

public class GameResumePanel : MonoFrame
{
    [Header("Countdown")]
    [SerializeField]
    private TMP_Text txtCount;
    private Action resumeCallback;
    public override void Show(object arrayData = null, bool animated = false)
    {
        base.Show(arrayData, animated);
        // Data is cast straight to Action. A null gives a null callback, which Resume skips.
        resumeCallback = (Action)arrayData;
        tapGroundToHide = true;
        Time.timeScale = 0;
        txtCount.fontSize = 30;
        txtCount.text = "点击继续";
    }

    public override void Hide(bool animated = true)
    {
        // Resume runs only while the object is active in the hierarchy, so hiding an already
        // inactive panel does not restart play.
        if (gameObject.activeInHierarchy)
            Resume(resumeCallback);
        base.Hide(false);
    }

    IEnumerator PauseWaitResume()
    {
        Time.timeScale = 0.0000001f;
        txtCount.text = string.Format("{0}",3 * Time.timeScale);
        yield return new WaitForSeconds(3 * Time.timeScale);
        Global.Instance.SetGameState(GameState.Playing);
        Time.timeScale = 1;
    }

    IEnumerator IEResumeCounter(int resumetime, Action callback)
    {
        Time.timeScale = 0.0000001f;
        // The deadline uses realtimeSinceStartup, which timeScale does not affect. For example,
        // with resumetime 3 the text shows "3" during the first second, "2" in the second and "1"
        // in the third, and then Resume(callback) runs.
        float realTimeStop = Time.realtimeSinceStartup + resumetime;

        float countDisplay1 = Time.realtimeSinceStartup + 1;
        float countDisplay2 = Time.realtimeSinceStartup + 2;
        float countDisplay3 = Time.realtimeSinceStartup + 3;

        while (Time.realtimeSinceStartup < realTimeStop)
        {
            if (Time.realtimeSinceStartup <= countDisplay1)
            {
                txtCount.text = "3";
            }

            else if(Time.realtimeSinceStartup <= countDisplay2)
            {
                txtCount.text = "2";
            }
            else if (Time.realtimeSinceStartup <= countDisplay3)
            {
                txtCount.text = "1";
            }

            yield return null;
        }

        Resume(callback);
    }

    void Resume(Action callback)
    {
        // The state is set before time resumes and before the callback runs.
        GameManager.Instance.gameState = GameState.Playing;
        Time.timeScale = 1;
        MenuEndGame.Instance.ShowIngamePanel();
        if (callback != null) callback();
    }
}
