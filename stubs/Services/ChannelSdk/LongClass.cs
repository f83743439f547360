// Stand-in for LongClass (the store channel's SDK): its exit flow prints and quits.
using UnityEngine;

public class LongClass
{
    public static LongClass mInstance;

    public static void CreateInstance()
    {
        if (mInstance == null)
        {
            mInstance = new LongClass();
        }
    }

    public void on_app_exit()
    {
        Debug.Log("[LongClass] on_app_exit: the channel's exit flow ends the app.");
        Application.Quit();
    }
}
