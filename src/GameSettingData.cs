/*
 * Asset holding the camera-follow smoothness values for the horizontal and vertical axes.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "SettingData", menuName = "InGameSetting/SettingData", order = 0)]
public class GameSettingData : ScriptableObject
{
    public CameraSetting CamSetting;

}

[Serializable]
public class CameraSetting
{
    public float FollowXSmoothness;
    public float FollowYSmoothness;
}
