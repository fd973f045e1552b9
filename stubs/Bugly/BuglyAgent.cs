// Stand-in for Tencent Bugly's BuglyAgent: the crash reporter is not there, so its set-up calls are written to the log.
using UnityEngine;

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log("BuglyAgent.ConfigDebugMode(" + enable + ")");
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("BuglyAgent.InitWithAppId(" + appId + ")");
    }
}
