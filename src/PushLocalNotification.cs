/*
 * An empty MonoBehaviour; attaching it adds no behaviour.
 */
using System;
using TimeSpan = System.TimeSpan;
using UnityEngine;

public class PushLocalNotification: MonoBehaviour
{
    
}
