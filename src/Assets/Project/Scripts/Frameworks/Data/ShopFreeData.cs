/*
 * Holds the list of free shop entries, each a ShopFreeInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class ShopFreeData : IData
{
    public List<ShopFreeInfo> list;
}
