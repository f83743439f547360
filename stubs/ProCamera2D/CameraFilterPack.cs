// Stand-in for CameraFilterPack (Camera Filter Pack): CameraFilterPack_Color_BrightContrastSaturation — an image effect on the camera; drawing only, so it holds just its enabled state.
using UnityEngine;

public class CameraFilterPack_Color_BrightContrastSaturation : MonoBehaviour
{
}
