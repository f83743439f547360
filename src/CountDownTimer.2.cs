/*
 * Countdown component whose Start and Update bodies are empty, so it has no effect.
 */
using UnityEngine;

public class CountDownTimer : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
