/*
 * Runs a mini-mode countdown that starts when Init is called and ticks only while the game state
 * is Playing. It shows the remaining time as minutes and seconds on a text label. When time runs
 * out, it stops and adds the player's collected amount to the saved total for the current mini
 * mode. It then shows a win panel if that amount reached the mode's season target, or a lose panel
 * if not.
 */
using UnityEngine;
using TMPro;
using System;

public class CountdownTimer : MonoBehaviour
{
    [SerializeField] TMP_Text _txtTime;
    float targetTime = 60f;
    bool startCount;
    void Start()
    {
        
    }

    private void OnDisable()
    {
        // This only stops counting; targetTime keeps its value until Init or Reset is called.
        startCount = false; //reset count down timer
    }

    // Update is called once per frame
    void Update()
    {
        if (!startCount || GameManager.Instance.gameState != GameState.Playing) return;

        targetTime -= Time.deltaTime;

        if (targetTime <= 0)
        {
            TimeOut();
            return;
        }
        TimeSpan time = TimeSpan.FromSeconds(targetTime);
        // For example, 75.4 seconds left shows as 1:15; the label is not updated on the frame that
        // reaches zero.
        _txtTime.text = string.Format("{0}:{1:00}", time.Minutes,time.Seconds);
    }

    public void Init(float duration)
    {        
        targetTime = duration;
        startCount = true;
    }

    public void Reset()
    {
        targetTime = 60f;
        startCount = false;
    }


    void TimeOut()
    {
        //show result for mini mode;
        startCount = false;
        int target = 0;
        int currentCollectAmount = PlayerController.Instance.GetCurrentValue();
        if ((int)Menu.Instance.MinimodePanel.currentMode == (int)MiniModeType.HORIZTAL)
        {
            target = DataManager.instance.CurrentSeason.Target1No;
            PrefData.AddCurrentSeasonAmount("TARGET1_AMOUNT", currentCollectAmount);
        }
        else
          if (Menu.Instance.MinimodePanel.currentMode == MiniModeType.MATRIX)
        {
            target = DataManager.instance.CurrentSeason.Target2No;
            PrefData.AddCurrentSeasonAmount("TARGET2_AMOUNT", currentCollectAmount);
        }
        else if (Menu.Instance.MinimodePanel.currentMode == MiniModeType.JUMPQUEST)
        {
            target = DataManager.instance.CurrentSeason.Target3No;
            PrefData.AddCurrentSeasonAmount("TARGET3_AMOUNT", currentCollectAmount);
        }


        MenuEndGame.Instance.ShowMiniResultPanel(currentCollectAmount >= target ? MiniResultPanel.ShowType.Win : MiniResultPanel.ShowType.Lose);
    }
}
