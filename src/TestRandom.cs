/*
 * Tests Utilities.RandomInt: on start it draws ten values in 0–14, adding each to the exclusion
 * list for the next draw, and RandomThis shows one draw from From–To minus listExclude.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestRandom : MonoBehaviour
{
    public Text _txt;
    public Button _btnTest;

    public int From;
    public int To;

    public List<int> listExclude = new List<int>();

    private void Start()
    {
        List<int> exl = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            int randomSlot = Utilities.RandomInt(0, 14, exl);
            exl.Add(randomSlot);
            Utilities.Log("random mini:"+randomSlot);
        }
    }

    private void Update()
    {
    }

    public void RandomThis()
    {
        _txt.text = Utilities.RandomInt(From, To, listExclude).ToString();
    }
}
