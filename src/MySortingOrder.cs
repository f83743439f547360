/*
 * Holds a sorting order number and a sorting layer name set in the Inspector.
 */
using UnityEngine;


public class MySortingOrder : MonoBehaviour {

    public int Order;
    public string OrderLayerName;

    public MySortingOrder () {

    }
}
