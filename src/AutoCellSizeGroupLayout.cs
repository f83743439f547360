/*
 * Scales the grid cell size once on Awake by ratioScale, so 100x100 at 0.8 becomes 80x80.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class AutoCellSizeGroupLayout : MonoBehaviour
{
    [SerializeField] [Range(0, 2)] private float ratioScale = 1;

    void Awake()
    {
        GetComponent<GridLayoutGroup>().cellSize *= ratioScale;
    }
}
