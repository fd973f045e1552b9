/*
 * Serializable record pairing an ID with a single tip string.
 */
using System;

[Serializable]
public class TipsConfig
{
    public int ID;

    public string Tips;
}
