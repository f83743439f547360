/*
 * Serializable drop entry for one material: its id, drop rate, quantity and minimum quantity.
 */
using System;

[Serializable]
public class MaterialDropInfo
{
    public string MaterialId;
    public float DropRates;
    public int Quantity;
    public int QuantityMin;
}
