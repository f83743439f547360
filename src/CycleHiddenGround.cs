/*
 * Shows and hides Ground on a repeating cycle. It is hidden at start, and after _startDelay it is
 * visible for _showTime and then hidden for _hiddenTime. Each finished pass starts the next as a
 * new coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CycleHiddenGround : MonoBehaviour {

    [SerializeField] GameObject Ground;
    [Header("Setting")]
    [SerializeField] float _startDelay;
    [SerializeField] float _showTime;
    [SerializeField] float _hiddenTime;

    void Start()
    {
        Ground.SetActive(false);
        Invoke("RunAction", _startDelay);
    }

    private void RunAction(){

        StartCoroutine(DoAction());
    }

    private IEnumerator DoAction(){
        Ground.SetActive(true);
        yield return new WaitForSeconds(_showTime);
        Ground.SetActive(false);
        yield return new WaitForSeconds(_hiddenTime);
        StartCoroutine(DoAction());
        
    }
}
