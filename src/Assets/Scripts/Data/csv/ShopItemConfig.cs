/*
 * Serializable shop slot: an item and count, a price in a CurrencyType, a float Discount, and
 * Weight and Pos fields.
 */
using System;

[Serializable]
public class ShopItemConfig
{
    public int ID;

    public int ItemID;

    public int Num;

    public string Des;

    public CurrencyType Currency;

    public int Price;

    public float Discount;

    public int Weight;

    public int Pos;
}
