// Stand-in for ETCButton (EasyTouch Controls): the on-screen button component with its down and up events, which the scene wires to the game's handlers and a touch raises.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public OnDownHandler onDown = new OnDownHandler();
    public OnUPHandler onUp = new OnUPHandler();

    [Serializable]
    public class OnDownHandler : UnityEvent
    {
    }

    [Serializable]
    public class OnUPHandler : UnityEvent
    {
    }
}
