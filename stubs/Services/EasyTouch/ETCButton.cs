// Stand-in for ETCButton (EasyTouch Controls): the on-screen button component; its inspector-wired events are not part of the scripts.
using UnityEngine;

public class ETCButton : MonoBehaviour
{
}
