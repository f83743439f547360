/*
 * Lists, for each chest kind, the material draws that opening the chest performs; each entry holds
 * a type, a draw count and a quantity per draw.
 */
using System.Collections.Generic;

public class DropMaterialChestData
{
    /// <summary>
    /// Chest 3 totals 40 B units (10 + 3×5 + 15×1), 30 A units and 5 S units across 41 draws.
    /// </summary>
    public List<MaterialNeed> ReciveChest3 = new List<MaterialNeed>()
    {
        new MaterialNeed(MaterialType.B, 1, 10),
        new MaterialNeed(MaterialType.B, 3, 5),
        new MaterialNeed(MaterialType.B, 15, 1),
        new MaterialNeed(MaterialType.A, 1, 10),
        new MaterialNeed(MaterialType.A, 1, 5),
        new MaterialNeed(MaterialType.A, 15, 1),
        new MaterialNeed(MaterialType.S, 5, 1),
    };

    /// <summary>
    /// Chest 4's S entry is routed by the behaviour tree to its fixed 20-unit path, so its quan is
    /// not used.
    /// </summary>
    public List<MaterialNeed> ReciveChest4 = new List<MaterialNeed>()
    {
        new MaterialNeed(MaterialType.B, 3, 15),
        new MaterialNeed(MaterialType.B, 3, 5),
        new MaterialNeed(MaterialType.B, 20, 1),
        new MaterialNeed(MaterialType.A, 2, 15),
        new MaterialNeed(MaterialType.A, 1, 10),
        new MaterialNeed(MaterialType.A, 1, 5),
        new MaterialNeed(MaterialType.A, 15, 1),
        new MaterialNeed(MaterialType.S, 1, 20),
    };

    public struct MaterialNeed
    {
        public MaterialType type;
        public int quan;
        public int duplicateTimes;

        /// <summary>
        /// Arguments come in the order type, duplicateTimes, quan, so MaterialNeed(B, 3, 5) means
        /// three draws of five B units each.
        /// </summary>
        public MaterialNeed(MaterialType type, int duplicateTimes, int quan)
        {
            this.type = type;
            this.quan = quan;
            this.duplicateTimes = duplicateTimes;
        }
    }
}
