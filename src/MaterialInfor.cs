/*
 * Defines materials in two forms: a plain id and amount pair, and a full definition that adds
 * zone, type, event, drop, price and currency data plus an owned count. The setter methods turn
 * text from data sources into the enum fields. Assigning Count raises an event for listeners.
 */
using Sydelio.Common;
using System;
using UnityEngine;

[Serializable]
public class MaterialSimpleInfo
{
    public string Id;
    public int Amount;

    public MaterialSimpleInfo() { }

    public MaterialSimpleInfo(string id, int amount)
    {
        Id = id;
        Amount = amount;
    }
}

[Serializable]
public class MaterialInfor : MaterialSimpleInfo
{
    public int EnemyID;
    public int Zone;
    public string Name;
    public string Type;
    public MaterialType MatType;
    public SMEventType EventType;
    public int DropRate;
    public int DropRateMax;
    public int Price;
    public string Description;
    public bool IsBossMaterial;
    public SMCurreny Currency;
    public MaterialInfor() { }

    public MaterialInfor(string id, int amount) : base(id, amount) { }

    /// <summary>
    /// Public backing field; writing to it directly skips the event raised by Count.
    /// </summary>
    public int count;

    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            // Dispatches "OnXmasCandyChange" on every assignment, for any material, passing the
            // new value and false.
            EventDispatcher.Dispatch("OnXmasCandyChange", value, false);
        }
    }

    public MaterialInfor CloneWithCount(int count)
    {
        // Clones through ObjectCopier, then sets Count on the copy, so the change event fires for
        // the clone as well.
        MaterialInfor infor = ObjectCopier.Clone(this);
        infor.Count = count;
        return infor;
    }

    public void SetType(string type)
    {
        // Matching ignores case; an unknown letter leaves MatType unchanged.
        switch (type.ToLower())
        {
            case "s":
                MatType = MaterialType.S;
                break;
            case "a":
                MatType = MaterialType.A;
                break;
            case "b":
                MatType = MaterialType.B;
                break;
            case "c":
                MatType = MaterialType.C;
                break;
            case "p":
                MatType = MaterialType.P;
                break;
        }
    }

    public void SetEventType(string type)
    {
        // Anything other than "halloween", in any letter case, becomes Normal.
        switch (type.ToLower())
        {
            case "halloween":
                EventType = SMEventType.Halloween;
                break;

            default:
                EventType = SMEventType.Normal;
                break;
        }
    }

    public void SetCurrency(string data)
    {
        switch (data.ToLower())
        {
            case "diamond":
                Currency = SMCurreny.Diamond;
                break;
            case "coin":
                Currency = SMCurreny.Coin;
                break;
            case "iap":
                Currency = SMCurreny.IAP;
                break;
            default:
                // Unrecognised currency text falls back to Diamond, the same as the "diamond"
                // case.
                Currency = SMCurreny.Diamond;
                break;
        }
    }

    public int GetPriority()
    {
        // Every branch returns 3, so priority is the same for all types.
        switch (MatType)
        {
            case MaterialType.S:
                return 3;
            case MaterialType.A:
                return 3;
            case MaterialType.B:
                return 3;
            default:
                return 3;
        }
    }
}
