/*
 * Serializable ID-to-integer pair; AdSystem reads gameConfig[67].Value as its interstitial roll
 * threshold.
 */
using System;

[Serializable]
public class GameConfig
{
    public int ID;

    public int Value;
}
