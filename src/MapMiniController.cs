/*
 * Holds mini-mode state for a map: a completion flag, an exit gate, an active object and a
 * remaining-enemy count that DecreaseEnemy lowers by the given amount.
 */
using UnityEngine;

public class MapMiniController : MonoBehaviour
{
    public bool IsComplete;
    public LevelGate Gate;


    public GameObject ActiveObj;
    public int TotalEnemy;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdateState()
    {
    }

    public void DecreaseEnemy(int amount)
    {
        TotalEnemy -= amount;
        if (TotalEnemy <= 0)
        {
        }
    }
}
