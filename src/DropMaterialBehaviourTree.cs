/*
 * Rolls which materials a chest gives for one material-need entry. DoDropMaterialTree takes the
 * zone-weight row for the current zone and then takes one of two paths. On most calls it picks a
 * weighted zone and draws one material of the wanted type from it for the whole quantity. For a
 * fourth chest asking for S type, it runs fixed weighted loops that can also yield special
 * materials by id. Results are summed into the shared outputDrop dictionary, which is cleared and
 * returned on every call, so callers must read it before the next call. Init must run before any
 * drop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class DropMaterialBehaviourTree
{
    #region Data

    private GMaterialData data;
    /// <summary>
    /// Row i holds the zone weights used while the player is in zone i; every row sums to 100, so
    /// GetRandom always returns from inside its loop.
    /// </summary>
    private int[][] percentDropZone;
    private Dictionary<MaterialInfor, int> outputDrop;
    /// <summary>
    /// Weights for Drop4SPath1: index 0 draws an S material from the rolled zone, index 1 draws a
    /// special material from specialM.
    /// </summary>
    private int[] dropableChest4S1 = new int[] {98, 2};
    /// <summary>
    /// Weights for Drop4SPath2: index 0 runs one more Path1 roll, index 1 draws from specialM and
    /// specialP combined.
    /// </summary>
    private int[] dropableChest4S2 = new int[] {60, 40};
    private string[] specialM = new[] {"m41-1", "m42-1"};
    private string[] specialP = new[] {"m45-1", "m46-1", "m47-1"};
    private DropSpecialMaterialChest.KindChest kind;

    #endregion Data

    #region Public Methods

    public void Init()
    {
        percentDropZone = new[]
        {
            new int[] {50, 20, 20, 5, 5},
            new int[] {20, 50, 20, 5, 5},
            new int[] {10, 25, 45, 15, 5},
            new int[] {10, 15, 15, 45, 15},
            new int[] {10, 15, 15, 15, 45}
        };
        data = DataManager.instance.MaterialBaseData;
        outputDrop = new Dictionary<MaterialInfor, int>();
    }

    public Dictionary<MaterialInfor, int> DoDropMaterialTree(DropSpecialMaterialChest.KindChest kind,
        int indexCurrentZone, MaterialType type, int quan)
    {
        this.kind = kind;
        outputDrop.Clear();
        // indexCurrentZone must be 0 to 4 to select one of the five rows.
        int[] drop = percentDropZone[indexCurrentZone];
        if (kind == DropSpecialMaterialChest.KindChest.fourth && type == MaterialType.S)
        {
            // This branch ignores quan and always adds 20 single units: 15 from Path1 and 5 from
            // Path2.
            Drop4SPath1(drop, 15);
            Drop4SPath2(drop, 5);
        }
        else DoPathNormal(drop, type, quan);

        return outputDrop;
    }

    #endregion Public Methods

    #region Helper Methods

    private void DoPathNormal(int[] precentDropArray, MaterialType type, int quan)
    {
        int index = GetRandom(precentDropArray);
        List<MaterialInfor> matInZone = null;
        //Get zone
        switch ((ZoneName) (index + 1))
        {
            case ZoneName.森林:
                matInZone = data.ListZone1;
                break;
            case ZoneName.冰冻江河:
                matInZone = data.ListZone2;
                break;
            case ZoneName.冰冷洞穴:
                matInZone = data.ListZone3;
                break;
            case ZoneName.沙漠王国:
                matInZone = data.ListZone4;
                break;
            case ZoneName.黑暗自我:
                matInZone = data.ListZone5;
                break;
        }

        //Get Type
        List<MaterialInfor> matType = null;
        switch (type)
        {
            case MaterialType.S:
                matType = data.ListTypeS;
                break;
            case MaterialType.A:
                matType = data.ListTypeA;
                break;
            case MaterialType.B:
                matType = data.ListTypeB;
                break;
        }

        // A type other than S, A or B adds nothing, so the returned dictionary stays empty.
        if (matType == null) return;
        List<MaterialInfor> matTarget = data.MaterialsIntersect(matType, matInZone);
        // The whole quantity goes to one material picked at random from the intersection of the
        // zone list and the type list.
        AddMaterialToRecieved(RandomMaterial(matTarget), quan);
    }

    private void Drop4SPath1(int[] precentDropArray, int quan)
    {
        for (int i = 0; i < quan; i++)
        {
            int index = GetRandom(precentDropArray);
            List<MaterialInfor> matInZone = null;
            //Get zone
            switch ((ZoneName) (index + 1))
            {
                case ZoneName.森林:
                    matInZone = data.ListZone1;
                    break;
                case ZoneName.冰冻江河:
                    matInZone = data.ListZone2;
                    break;
                case ZoneName.冰冷洞穴:
                    matInZone = data.ListZone3;
                    break;
                case ZoneName.沙漠王国:
                    matInZone = data.ListZone4;
                    break;
                case ZoneName.黑暗自我:
                    matInZone = data.ListZone5;
                    break;
            }

            List<MaterialInfor> matTarget = data.MaterialsIntersect(data.ListTypeS, matInZone);
            int index4SChoicePath1 = GetRandom(dropableChest4S1);
            if (index4SChoicePath1 == 0)
            {
                AddMaterialToRecieved(RandomMaterial(matTarget), 1);
            }
            else
            {
                List<MaterialInfor> specialMat = data.MaterialsIntersect(specialM.ToList());
                AddMaterialToRecieved(RandomMaterial(specialMat), 1);
            }
        }
    }

    //get material zone special
    private void Drop4SPath2(int[] precentDropArray, int quan)
    {
        Debug.Log("======= Start path 2");

        for (int i = 0; i < quan; i++)
        {
            int index4SChoicePath2 = GetRandom(dropableChest4S2);
            if (index4SChoicePath2 == 0)
            {
                // Each pass through this branch adds exactly one unit through a single Path1 roll.
                Drop4SPath1(precentDropArray, 1);
            }
            else
            {
                List<string> specialMatStr = specialM.ToList();
                specialMatStr.AddRange(specialP.ToList());
                var specialMat = data.MaterialsIntersect(specialMatStr);
                AddMaterialToRecieved(RandomMaterial(specialMat), 1);
            }
        }
    }

    private void AddMaterialToRecieved(MaterialInfor ma, int count)
    {
        if (outputDrop.ContainsKey(ma))
        {
            outputDrop[ma] += count;
        }
        else
        {
            outputDrop.Add(ma, count);
        }
    }

    private int GetRandom(int[] perc)
    {
        // The integer Range excludes its upper bound, so r runs from 0 to 100 and is compared
        // against running sums; e.g. with {50, 20, 20, 5, 5} and r = 60, the sums are 50 and then
        // 70, giving index 1.
        int r = UnityEngine.Random.Range(0, 101);
        int rangeCheck = 0;
        for (int i = 0; i < perc.Length; i++)
        {
            rangeCheck += perc[i];
            if (r <= rangeCheck) return i;
        }

        // Reached only when the weights sum to less than r.
        return 0;
    }

    private MaterialInfor RandomMaterial(List<MaterialInfor> materials)
    {
        // The error is only logged; indexing an empty list on the next line then throws.
        if (materials.Count == 0) Debug.LogError("Count == 0");
        var material = materials[UnityEngine.Random.Range(0, materials.Count)];
        return material;
    }

    #endregion Helper Methods
}
