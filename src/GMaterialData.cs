/*
 * Holds every material definition. Once LoadData has run, it also caches filtered views by rarity
 * type, by event and by zone. Callers read those cached lists directly or through GetListOfKind,
 * and before LoadData runs they are null. Materials can also be fetched by Id or narrowed to a
 * given set of Ids.
 */
using Sydelio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialData", menuName = "GameData/MaterialData", order = 1)]
public class GMaterialData : ScriptableObject
{
    public List<MaterialInfor> Datas = new List<MaterialInfor>();

    public List<MaterialInfor> ListTypeHalloween { get; private set; }
    public List<MaterialInfor> ListTypeS { get; private set; }
    public List<MaterialInfor> ListTypeA { get; private set; }
    public List<MaterialInfor> ListTypeB { get; private set; }
    public List<MaterialInfor> ListTypeP { get; private set; }

    public List<MaterialInfor> ListZone1 { get; private set; }
    public List<MaterialInfor> ListZone2 { get; private set; }
    public List<MaterialInfor> ListZone3 { get; private set; }
    public List<MaterialInfor> ListZone4 { get; private set; }
    public List<MaterialInfor> ListZone5 { get; private set; }

    public void LoadData()
    {
        // The Halloween list takes every type. The type lists below keep only Normal-event
        // materials, while the zone lists keep materials of any event.
        ListTypeHalloween = Datas.FindAll(m => m.EventType == SMEventType.Halloween);

        ListTypeS = Datas.FindAll(m => m.MatType == MaterialType.S && m.EventType == SMEventType.Normal);
        ListTypeA = Datas.FindAll(m => m.MatType == MaterialType.A && m.EventType == SMEventType.Normal);
        ListTypeB = Datas.FindAll(m => m.MatType == MaterialType.B && m.EventType == SMEventType.Normal);
        ListTypeP = Datas.FindAll(m => m.MatType == MaterialType.P && m.EventType == SMEventType.Normal);
        ListZone1 = Datas.FindAll(m => m.Zone == 1);
        ListZone2 = Datas.FindAll(m => m.Zone == 2);
        ListZone3 = Datas.FindAll(m => m.Zone == 3);
        ListZone4 = Datas.FindAll(m => m.Zone == 4);
        ListZone5 = Datas.FindAll(m => m.Zone == 5);

    }

    /// <summary>
    /// Returns the first material with this Id, or null when none matches.
    /// </summary>
    public MaterialInfor GetItem(string id)
    {
        return Datas.Find(m => m.Id == id);
    }

    public List<MaterialInfor> GetListOfKind(MaterialType type)
    {
        switch (type)
        {
            case MaterialType.A:
                return ListTypeA;
            case MaterialType.B:
                return ListTypeB;
            case MaterialType.S:
                return ListTypeS;
        }
        // Any other type, including P and C, gets null; P materials are reachable only through
        // ListTypeP.
        return null;
    }

    public List<MaterialInfor> MaterialsIntersect(List<MaterialInfor> list1, List<MaterialInfor> list2)
    {
        // Uses default equality, which MaterialInfor does not override, so only the very same
        // objects count as shared; each appears once in the result.
        return list1.Intersect(list2).ToList();
    }

    public List<MaterialInfor> MaterialsIntersect(List<string> ids)
    {
        Predicate<MaterialInfor> existMaterial = (material) =>
        {
            for (int i = 0; i < ids.Count; i++)
            {
                if (material.Id == ids[i])
                    return true;
            }
            return false;
        };

        // Keeps the order of Datas and returns each material at most once, even when an Id repeats
        // in ids. For ids {"m2","m9"} with only m2 defined, the result is just m2.
        return Datas.FindAll(x => existMaterial(x));

    }
}
