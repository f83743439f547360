/*
 * Waits one frame, then either turns off the canvas's sorting override if the tutorial was played,
 * or makes button clicks dispatch the step-clicked event with that canvas.
 */
using Sydelio.Common;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;


public class ButtonTutorial : MonoBehaviour {
    // Use this for initialization
    IEnumerator Start () {
        yield return null;
        Canvas canvas = GetComponent<Canvas>();
        if (PrefData.PlayedTutorial)
        {
            canvas.overrideSorting = false;
        }
        else
        {
            GetComponent<ButtonBase>().onClick.AddListener(() =>
            {
                // The flag is re-read on each click, so once it turns true, clicks dispatch
                // nothing.
                if (!PrefData.PlayedTutorial)
                {
                    EventDispatcher.Dispatch(EventKey.OnButtonStepClicked, canvas);
                }
            });
        }
    }
    

}
