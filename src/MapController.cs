/*
 * A component that only tags a map object with a ZoneName value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public ZoneName ZoneName;
}
