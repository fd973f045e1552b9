/*
 * A typed wrapper over Unity PlayerPrefs. Every setter calls PlayerPrefs.Save immediately, so each
 * write is persisted at once, and the getters fall back to defaults when a key is missing.
 */
using System;
using UnityEngine;

public class LocalStorageSystem
{
    public LocalStorageSystem()
    {
    }

    public int GetInt(string key,int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key,defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key,0);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }
    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public DateTime GetDate(string key)
    {
        // Dates are stored as a string of ticks. A missing key parses "0", which gives
        // DateTime.MinValue, and a non-numeric stored string makes long.Parse throw
        // FormatException.
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
    }

    public void SetDate(string key, DateTime date)
    {
        PlayerPrefs.SetString(key, date.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public bool NotHasKey(string key)
    {
        return !HasKey(key);
    }


}
