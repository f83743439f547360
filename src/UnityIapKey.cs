/*
 * Holds the fixed list of purchasable products: one ad-removal item, eight diamond packs, eight
 * matching "_origin" packs at the same prices, and five sale packs. Each entry is an IapInfor that
 * pairs a store key with a price string. No entry passes a product type, so every one takes the
 * Consumable default.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class UnityIapKey
{
    /// <summary>
    /// UnityIap.IapInit reads this list and registers every entry whose Key is non-empty.
    /// </summary>
    public static List<IapInfor> Gems = new List<IapInfor>
    {
        new IapInfor("remove_ads", "1.99"),
        new IapInfor("diamond_pack_01", "0.99"),
        new IapInfor("diamond_pack_02", "1.99"),
        new IapInfor("diamond_pack_03", "4.99"),
        new IapInfor("diamond_pack_04", "9.99"),
        new IapInfor("diamond_pack_05", "19.99"),
        new IapInfor("diamond_pack_06", "29.99"),
        new IapInfor("diamond_pack_07", "39.99"),
        new IapInfor("diamond_pack_08", "99.99"),

        new IapInfor("diamond_pack_01_origin", "0.99"),
        new IapInfor("diamond_pack_02_origin", "1.99"),
        new IapInfor("diamond_pack_03_origin", "4.99"),
        new IapInfor("diamond_pack_04_origin", "9.99"),
        new IapInfor("diamond_pack_05_origin", "19.99"),
        new IapInfor("diamond_pack_06_origin", "29.99"),
        new IapInfor("diamond_pack_07_origin", "39.99"),
        new IapInfor("diamond_pack_08_origin", "99.99"),

        new IapInfor("sale_pack_01", "2.99"),
        new IapInfor("sale_pack_02", "2.99"),
        new IapInfor("sale_pack_03", "2.99"),
        new IapInfor("sale_pack_04", "2.99"),
        new IapInfor("sale_pack_05", "2.99")
    };
}

public class IapInfor
{
    public string Key;
    public string Price;
    public ProductType productType;

    /// <summary>
    /// Price is only stored as text here, and productType falls back to Consumable when it is
    /// omitted.
    /// </summary>
    public IapInfor(string key, string price = "", ProductType productType = ProductType.Consumable)
    {
        Key = key;
        Price = price;
        this.productType = productType;
    }
}
