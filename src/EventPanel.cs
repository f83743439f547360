/*
 * Turns on the Event47 panel when this frame wakes.
 */
using UnityEngine;

public class EventPanel : Sydelio.Common.MonoFrame
{
   
    public Event47Panel event47;
    private void Awake()
    {
      
        var time = DataManager.instance.ServerSetting.Time.ToDateTime();
        event47.gameObject.SetActive(true);
        
    }
    void Update()
    {
    }

}
