/*
 * Serializable record with name, icon, star count and Items and Nums lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DanConfig
{
    public int ID;

    public string Name;

    public string Icon;

    public int Star;

    public List<int> Items;

    public List<int> Nums;
}
