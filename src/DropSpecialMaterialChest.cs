/*
 * Opens a third or fourth chest. It walks the chest's MaterialNeed list from DropMaterialChestData
 * and asks DropMaterialBehaviourTree for each draw in the player's current zone. Every draw's
 * result is summed into receiveChest. Awake builds the data and the tree, so OnOpenChest must not
 * run before Awake.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DropSpecialMaterialChest : MonoBehaviour
{
    #region Data

    private GMaterialData mData;
    private DropMaterialBehaviourTree dropTree;
    private DropMaterialChestData dropData;

    #endregion Data

    #region Unity Life cycle

    private void Awake()
    {
        mData = DataManager.instance.MaterialBaseData;
        dropData = new DropMaterialChestData();
        dropTree = new DropMaterialBehaviourTree();
        dropTree.Init();
    }

    [ContextMenu("Test Drop Material")]
    private void DoOpenChest()
    {
        // Uses the serialized kind field, so the inspector value picks which chest is tested.
        OnOpenChest(kind);
    }

    #endregion Unity Life cycle

    #region Public Methods

    public Dictionary<MaterialInfor, int> OnOpenChest(KindChest kind)
    {
        this.kind = kind;
        // Clearing first also empties any dictionary an earlier call returned, before a new one
        // replaces it.
        if (receiveChest != null && receiveChest.Count > 0) receiveChest.Clear();
        receiveChest = new Dictionary<MaterialInfor, int>();
        HandleDrop(kind);
        return receiveChest;
    }

    #endregion Public Methods

    #region Helper Methods

    void HandleDrop(KindChest chest)
    {
        List<DropMaterialChestData.MaterialNeed> ma = null;
        if (chest == KindChest.third)
            ma = dropData.ReciveChest3;
        else if (chest == KindChest.fourth)
            ma = dropData.ReciveChest4;
        // KindChest.none has no list, so the call returns an empty dictionary.
        if (ma == null) return;
        for (int i = 0; i < ma.Count; i++)
        {
            var matNeed = ma[i];
            for (int j = 0; j < matNeed.duplicateTimes; j++)
            {
                var dropMatList =
                    dropTree.DoDropMaterialTree(chest, PrefData.CurrentZone - 1, matNeed.type, matNeed.quan);
                // The tree clears and reuses its dictionary on every call, so its contents are
                // copied in here before the next draw.
                AddMaterialToRecieved(dropMatList);
            }
        }
    }

    private void AddMaterialToRecieved(Dictionary<MaterialInfor, int> listMa)
    {
        foreach (KeyValuePair<MaterialInfor, int> keyValuePair in listMa)
        {
            if (receiveChest.ContainsKey(keyValuePair.Key))
            {
                receiveChest[keyValuePair.Key] += keyValuePair.Value;
            }
            else
            {
                receiveChest.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }
    }

    #endregion Helper Methods

    public Dictionary<MaterialInfor, int> receiveChest;

    public KindChest kind;

    public enum KindChest
    {
        none,
        third,
        fourth
    }
}
