using System;
using UnityEngine;

/// <summary>
/// Reassigning Log reroutes every call, and null makes calls throw.
/// </summary>
public static class AppLog
{
    // A delegate: callers write AppLog.Log("...") and AppLog.Log.Invoke("...").
    public static Action<object> Log = message => Debug.Log(message);

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
